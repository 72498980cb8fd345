// Stand-in for the A* pathfinding plug-in's Seeker (not the real plug-in): answers path requests
// with a straight path over the open floor, on the next frame, after the enabled path modifiers on
// its object have run. A newer request drops an older one still pending (its callback never runs).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pathfinding
{
    public class Seeker : MonoBehaviour
    {
        Coroutine pending;

        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            if (pending != null)
                StopCoroutine(pending);
            var path = new Path();
            pending = StartCoroutine(Search(path, start, end, callback));
            return path;
        }

        IEnumerator Search(Path path, Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            // The search runs apart from the caller, as the plug-in's does; the answer comes next frame.
            yield return null;
            pending = null;
            var modifiers = GetComponents<IPathModifier>()
                .Where(m => !(m is Behaviour b) || b.enabled)
                .OrderBy(m => m.Order)
                .ToList();
            foreach (var m in modifiers)
                m.PreProcess(path);
            var astar = AstarPath.active;
            if (astar == null)
            {
                path.error = true;
                Debug.LogWarning("Path Failed : No AstarPath object found in the scene.");
            }
            else
            {
                // Nothing stands between two points of the open floor: the path runs straight
                // from the nearest point to start to the nearest point to end.
                path.vectorPath = new List<Vector3> { astar.GetNearest(start).position, astar.GetNearest(end).position };
                foreach (var m in modifiers)
                    m.Apply(path);
            }
            if (callback != null)
                callback(path);
        }
    }
}
