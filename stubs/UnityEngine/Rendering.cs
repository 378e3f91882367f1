// Stand-in for the game engine (Unity 3 API), not the engine itself: renderers, meshes, materials,
// the camera, audio sources and quality levels. Nothing is drawn or heard; they hold their state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Material(string name) { this.name = name; }
	}

	public class Mesh : Object
	{
		List<int[]> submeshes = new List<int[]> { new int[0] };

		public Vector3[] vertices = new Vector3[0];

		public int subMeshCount { get { return submeshes.Count; } }

		/// <summary>All submeshes' triangles; setting them makes one submesh.</summary>
		public int[] triangles
		{
			get { List<int> all = new List<int>(); submeshes.ForEach(all.AddRange); return all.ToArray(); }
			set { submeshes = new List<int[]> { value }; }
		}

		public int[] GetTriangles(int submesh) { return submeshes[submesh]; }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
		/// <summary>
		/// The same object as mesh, unlike Unity, where reading mesh first makes a copy of the
		/// shared one.
		/// </summary>
		public Mesh sharedMesh { get { return mesh; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];

		public Material material
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { sharedMaterials = new Material[] { value }; }
		}

		/// <summary>The world-space box around its MeshFilter's mesh.</summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter == null || filter.mesh == null || filter.mesh.vertices.Length == 0)
				{
					return new Bounds(transform.position, Vector3.zero);
				}
				Matrix4x4 toWorld = transform.localToWorldMatrix;
				Vector3 min = toWorld.MultiplyPoint3x4(filter.mesh.vertices[0]), max = min;
				foreach (Vector3 v in filter.mesh.vertices)
				{
					Vector3 p = toWorld.MultiplyPoint3x4(v);
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
				}
				return new Bounds((min + max) / 2, max - min);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		public int pixelWidth = 1024;

		/// <summary>The first camera that runs.</summary>
		public static Camera main
		{
			// Takes the first enabled camera on an active object, with no tag check, unlike Unity,
			// which looks for the camera tagged MainCamera.
			get { return (Camera)Engine.components.Find(c => c is Camera && ((Camera)c).enabled && c.gameObject.active); }
		}
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public enum QualityLevel
	{
		Fastest,
		Fast,
		Simple,
		Good,
		Beautiful,
		Fantastic
	}

	public static class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Good;
	}
}
