/*
 * Line pairs a point with a direction vector; nothing in the struct enforces a unit-length dir, so
 * callers must normalize it. MovementPlane picks XZ or XY movement.
 */
using UnityEngine;

namespace Pathfinding.RVO {
	/// <summary>
	/// A line consisting of a point on the line and a direction vector in world space.
	/// The direction of the line must be normalized.
	/// </summary>
	public struct Line {
		public Vector2 point;
		public Vector2 dir;
	}

	/// <summary>Type of movement plane</summary>
	public enum MovementPlane {
		/// <summary>Movement on the XZ plane.</summary>
		XZ,
		/// <summary>Movement on the XY plane.</summary>
		XY
	}
}
