// Stand-in for the engine's standard-asset MeshCombineUtility, written from CombineChildren's call:
// a real combine into one mesh of plain triangles (no strips are generated).
using UnityEngine;
using System.Collections.Generic;

public class MeshCombineUtility
{
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	/// <summary>Each instance's vertices moved by its matrix, and its submesh's triangles renumbered after the vertices before it.</summary>
	public static Mesh Combine (MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance combine in combines)
		{
			int offset = vertices.Count;
			foreach (Vector3 vertex in combine.mesh.vertices)
				vertices.Add(combine.transform.MultiplyPoint3x4(vertex));
			foreach (int index in combine.mesh.GetTriangles(combine.subMeshIndex))
				triangles.Add(index + offset);
		}
		Mesh mesh = new Mesh();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		return mesh;
	}
}
