// Stand-ins for the A* pathfinding plug-in's graph types (not the real plug-in). The project's own
// Pathfinding files only name most of them; GraphNode and NNInfo answer nearest-point queries.
using UnityEngine;

namespace Pathfinding
{
    /// <summary>A graph. No graph is built by the stand-in; the type is named by the graph delegates.</summary>
    public abstract class NavGraph
    {
    }

    /// <summary>A walkable point of the floor.</summary>
    public class GraphNode
    {
        public readonly Vector3 position;

        public GraphNode(Vector3 position)
        {
            this.position = position;
        }
    }

    /// <summary>The answer to a nearest-point query: the node and the closest point on it.</summary>
    public struct NNInfo
    {
        public readonly GraphNode node;
        public readonly Vector3 position;

        public NNInfo(GraphNode node, Vector3 position)
        {
            this.node = node;
            this.position = position;
        }
    }

    /// <summary>Progress of a graph scan.</summary>
    public struct Progress
    {
    }

    /// <summary>Where a linecast on a graph hit.</summary>
    public struct GraphHitInfo
    {
    }

    /// <summary>A point in fixed-point coordinates.</summary>
    public struct Int3
    {
    }
}

namespace Pathfinding.Util
{
    /// <summary>The transform from a graph's space to world space.</summary>
    public class GraphTransform
    {
    }
}

namespace Pathfinding.Serialization
{
    /// <summary>What a graph reads and writes its extra data through.</summary>
    public class GraphSerializationContext
    {
    }
}
