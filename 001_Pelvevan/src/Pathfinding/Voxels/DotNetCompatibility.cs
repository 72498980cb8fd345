namespace Pathfinding.Voxels {
	/// <summary>
	/// Contour in the world.
	///
	/// A contour represents the outline of a surface.
	/// Contours are typically traced clockwise around the surface, using fixed
	/// point coordinates.
	///
	/// If the surface is the border of a tile there will be a segment for every
	/// side even if the line is completely straight.
	///
	/// See: https://en.wikipedia.org/wiki/Surface_&_contour_tracing
	/// </summary>
	public struct VoxelContour {
		/// <summary>The number of vertices in this contour</summary>
		public int nverts;
		/// <summary>Vertices</summary>
		public int[] verts;
		/// <summary>Raw version of the vertices</summary>
		public int[] rverts;
		/// <summary>Region id of the contour.</summary>
		public int reg;
		/// <summary>Area id of the contour</summary>
		public int area;
	}

	/// <summary>
	/// Mesh in the world.
	///
	/// A mesh represents a list of triangles made up of fixed point coordinates.
	/// </summary>
	public struct VoxelMesh {
		/// <summary>Vertices. 3 per triangle</summary>
		public Int3[] verts;
		/// <summary>Triangles. 3 per triangle</summary>
		public int[] tris;
		/// <summary>
		/// Areas for every triangle.
		/// This can be useful if you have marked certain input regions
		/// with different area identifiers.
		/// </summary>
		public int[] areas;
	}
}
