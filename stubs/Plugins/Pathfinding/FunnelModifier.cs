// Stand-in for the A* pathfinding plug-in's funnel modifier (not the real plug-in): a path
// modifier on the Seeker's object that pulls the path tight. On the open floor there are no
// walls to bend around, so the tight path is the straight line from its first point to its last.
using UnityEngine;

namespace Pathfinding
{
    public class FunnelModifier : MonoBehaviour, IPathModifier
    {
        public int Order
        {
            get { return 10; }
        }

        public void PreProcess(Path path)
        {
        }

        public void Apply(Path path)
        {
            var points = path.vectorPath;
            if (points == null || points.Count <= 2)
                return;
            var end = points[points.Count - 1];
            points.RemoveRange(1, points.Count - 1);
            points.Add(end);
        }
    }
}
