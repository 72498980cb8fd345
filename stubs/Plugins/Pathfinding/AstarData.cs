// Stand-in for the A* pathfinding plug-in's graph data holder (not the real plug-in): takes the
// serialized graph bytes it is given; no graph is built from them.
namespace Pathfinding
{
    public class AstarData
    {
        public void DeserializeGraphs(byte[] bytes)
        {
        }
    }
}
