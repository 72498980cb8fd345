// Stand-in for the A* pathfinding plug-in's graph data holder (not the real plug-in): keeps the
// serialized graph bytes it is given; no graph is built from them.
namespace Pathfinding
{
    public class AstarData
    {
        /// <summary>The serialized graphs last loaded, as given.</summary>
        public byte[] serializedGraphs { get; private set; }

        public void DeserializeGraphs(byte[] bytes)
        {
            serializedGraphs = bytes;
        }
    }
}
