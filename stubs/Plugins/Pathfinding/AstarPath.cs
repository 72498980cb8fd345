// Stand-in for the A* pathfinding plug-in's scene component (not the real plug-in): holds the
// graph data loaded as bytes and answers nearest-point queries on an open floor. No graph is built.
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    /// <summary>The component that serves path requests; set when it wakes, cleared when it is destroyed.</summary>
    public static AstarPath active;

    /// <summary>The graph data of this component.</summary>
    public AstarData data { get; } = new AstarData();

    void Awake()
    {
        active = this;
    }

    void OnDestroy()
    {
        if (active == this)
            active = null;
    }

    /// <summary>The closest walkable point to position. The floor is open, so it is the point itself.</summary>
    public NNInfo GetNearest(Vector3 position)
    {
        return new NNInfo(new GraphNode(position), position);
    }

    /// <summary>Rescans the graphs. The stand-in builds no graph from the scene, so there is nothing to redo.</summary>
    public void Scan()
    {
    }
}
