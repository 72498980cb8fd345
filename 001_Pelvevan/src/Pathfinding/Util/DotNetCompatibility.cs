namespace Pathfinding.Util {
	using System;
	using UnityEngine;

	/// <summary>
	/// Interface for poolable object which should reset themselves when pooled.
	/// </summary>
	public interface IAstarPooledObject {
		/// <summary>
		/// Used to reset the object when placed in the pool.
		/// This function should reset all variables on the object so that it is completely
		/// back to its initial state.
		/// </summary>
		void OnEnterPool();
	}

	/// <summary>Handles movement planes in 2D and 3D games</summary>
	public interface IMovementPlane {
		/// <summary>
		/// Convert a 3D position to a 2D point.
		/// Maps onto the movement plane. Removes the height or depth coordinate and instead uses it for
		/// the second coordinate of the returned point. If the movement plane is XZ then the y coordinate
		/// of the input will become the y coordinate of the returned point. But if the movement plane is XY
		/// then the z coordinate of the input will become the y coordinate of the returned point.
		/// </summary>
		Vector2 ToPlane(Vector3 p);
		/// <summary>
		/// Convert a 3D position to a 2D point.
		/// Maps onto the movement plane. Removes the height or depth coordinate and instead uses it for
		/// the second coordinate of the returned point. If the movement plane is XZ then the y coordinate
		/// of the input will become the y coordinate of the returned point. But if the movement plane is XY
		/// then the z coordinate of the input will become the y coordinate of the returned point.
		/// </summary>
		Vector2 ToPlane(Vector3 p, out float elevation);
		/// <summary>
		/// Convert a 2D point to a 3D position.
		/// On the XZ plane this will map the point to the XZ plane in 3D space and put the y coordinate at the
		/// elevation (which defaults to zero). On the XY plane this will map the point to the XY plane in 3D space and put the
		/// y coordinate at the elevation in the z axis (which defaults to zero).
		/// </summary>
		Vector3 ToWorld(Vector2 p, float elevation = 0);
	}

	/// <summary>Handles transformations of points</summary>
	public interface ITransform {
		/// <summary>
		/// Transform a point from local space to world space.
		///
		/// This includes translation, rotation and scaling.
		/// </summary>
		Vector3 Transform(Vector3 position);
		/// <summary>
		/// Transform a point from world space to local space.
		/// This is the inverse operation of <see cref="Transform"/>.
		/// </summary>
		Vector3 InverseTransform(Vector3 position);
	}
}
