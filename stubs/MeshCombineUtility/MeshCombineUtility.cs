// Stand-in for the engine's old standard-asset script MeshCombineUtility (not to be had here): merges mesh instances into one mesh.
using System.Collections.Generic;
using UnityEngine;

public static class MeshCombineUtility {
	public struct MeshInstance {
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	/// <summary>
	/// Each instance's vertices are moved by its matrix; the triangles of its sub-mesh are offset
	/// by the vertices before them. generateStrips is ignored: there are no triangle strips to make
	/// here, the result is always a triangle list.
	/// </summary>
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips) {
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance combine in combines) {
			int offset = vertices.Count;
			foreach (Vector3 vertex in combine.mesh.vertices)
				vertices.Add(combine.transform.MultiplyPoint(vertex));
			foreach (int index in combine.mesh.GetTriangles(combine.subMeshIndex))
				triangles.Add(offset + index);
		}

		Mesh mesh = new Mesh();
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		return mesh;
	}
}
