// Stand-in for the A* pathfinding plug-in's path result (not the real plug-in): the waypoints
// found and whether the search failed.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class Path
    {
        /// <summary>The waypoints from start to end, in world space. Empty when the search failed.</summary>
        public List<Vector3> vectorPath = new List<Vector3>();

        /// <summary>True when no path could be found.</summary>
        public bool error { get; internal set; }
    }
}
