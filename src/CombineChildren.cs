using UnityEngine;
using System.Collections;

[AddComponentMenu("Mesh/Combine Children")]
/// This version has been updated to be Unity iPhone friendly and generates triangle strips instead of triangles.
/// Note that this script is setup to generate stip uv's so the script "GenerateTiledUVStrips.js" has to run on your model in order to get the uv's right.

/// Combine all children meshes into one.
/// The combined mesh will be added if it does not exist, otherwise it will be overwritten.
public class CombineChildren : MonoBehaviour {
	/// This option has a far longer preprocessing time at startup but leads to better runtime performance.
	public bool  generateTriangleStrips = true;

	
	void  Start () {
		MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
		// Vertices go into this object's local space, so the combined mesh lines up under this
		// transform.
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();

		for (int i=0;i<filters.Length;i++) {
			MeshFilter filter = filters[i];
			Renderer curRenderer = filters[i].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
			// Disabled renderers and filters without a mesh are skipped and left as they are.
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
				instance.transform = myTransform * filter.transform.localToWorldMatrix;
				
				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++) {
					// Materials beyond the mesh's submesh count reuse its last submesh.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);

					// Instances are grouped by shared material, and one combined mesh is built per
					// material.
					ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null) {					
						objects.Add(instance);
					}
					else {
						objects = new ArrayList ();
						objects.Add(instance);
						materialToMesh.Add (materials[m], objects);
					}
				}

				// Source renderers are hidden because the combined mesh now draws them.
				curRenderer.enabled = false;
			}
		}
		
		foreach (DictionaryEntry de in materialToMesh) {
			ArrayList elements = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
			
			// We have a maximum of one material, so just attach the mesh to our own game object
			if (materialToMesh.Count == 1)
			{

				// Make sure we have a mesh filter & renderer
				if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));
			
				if (!GetComponent("MeshRenderer"))
					gameObject.AddComponent("MeshRenderer");
			
				MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			}
			// We have multiple materials to take care of, build one mesh / gameobject for each material
			// and parent it to this object
			else
			{
				// Identity local transform, because the vertices are already in this object's
				// local space.
				GameObject go = new GameObject("Combined mesh");
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;
				MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}
		}	
	}
}
