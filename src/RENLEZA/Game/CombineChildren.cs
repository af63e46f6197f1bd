/*
 * Merges the meshes under this object into one mesh per shared material, then destroys this
 * component. Awake tells a CombineController, when one exists, that a combiner was added, and
 * Start tells it this one is ready once combining is done. Combine groups the submeshes of each
 * enabled renderer by material in a hashtable. It then builds either a single mesh on this object
 * or one child object per material.
 */
using System.Collections;
using RENLEZA;
using UnityEngine;
 
namespace RENLEZA.Game {
	[AddComponentMenu("Mesh/Combine Children")]
	public class CombineChildren : MonoBehaviour
	{
		public MeshFilter[] filters;
		public Renderer[] renderers;
		
		public bool generateTriangleStrips = true;
	 
		void Awake () {
			if(CombineController.instance)
				CombineController.instance.AddCombiner();
		}
		
		void Start() {
			Combine();
			
			if(CombineController.instance)
				CombineController.instance.CombinerReady();
			
			Destroy(this);
		}
		
		void Combine () {
			// The inspector value is overwritten here, so the combined meshes are always built
			// without triangle strips.
			generateTriangleStrips = false;
			if (filters == null)
				filters = new MeshFilter[0];
			if(renderers == null)
				renderers = new Renderer[0];
			// With no filters assigned, it gathers every MeshFilter on this object and its
			// children, and pairs renderers with filters by index.
			if (filters.Length ==0){
				filters = GetComponentsInChildren<MeshFilter>();
				renderers = new Renderer[filters.Length];
				
				for (int i=0;i<renderers.Length;i++) {
					renderers[i] = filters[i].GetComponent<Renderer>();
				}
			}
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();
		
		for (int i=0;i<filters.Length;i++)
		{
			MeshFilter filter = filters[i];
			Renderer curRenderer = renderers[i];
			MeshCombineUtility.MeshInstance instance =new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) 	
			{
				// Brings each mesh into this object's local space, so the merged mesh lines up
				// once it sits under this transform.
				instance.transform = myTransform * filter.transform.localToWorldMatrix;
				
				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++)
				{
					// Materials beyond the mesh's submesh count reuse its last submesh; e.g. 3
					// materials on a 2-submesh mesh map to submeshes 0, 1, 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);
					
					ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null)
					{
						objects.Add(instance);
					}
					else
					{
						objects = new ArrayList ();
						objects.Add(instance);
						materialToMesh.Add(materials[m], objects);
					}
				}
				
				// In the editor, and on this object, whose renderer may show the merged mesh,
				// renderers are only disabled; in play the others are destroyed.
				if(Application.isEditor || curRenderer.gameObject == gameObject) {
					curRenderer.enabled = false;
				}
				else {
					Destroy(curRenderer);
				}
			}
		}
		
		foreach (DictionaryEntry de in materialToMesh)
		{
			ArrayList elements = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
			
			// A single material puts the mesh on this object and reuses or adds its filter and
			// renderer; more materials get one child each.
			if(materialToMesh.Count == 1) {
				MeshFilter filterForMesh = GetComponent<MeshFilter>();
				if (filterForMesh == null)
					filterForMesh = gameObject.AddComponent<MeshFilter>();
				
				MeshRenderer renderer = GetComponent<MeshRenderer>();
				if(renderer == null)
					renderer = gameObject.AddComponent<MeshRenderer>();
				
				filterForMesh.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				 
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			}
			else {
				// The child has an identity local transform, because the vertices are already in
				// this object's local space.
				GameObject go = new GameObject("Combined mesh");
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				
				MeshFilter filterForMesh = go.AddComponent<MeshFilter>();
				MeshRenderer renderer = go.AddComponent<MeshRenderer>();
				renderer.material = (Material)de.Key;
				filterForMesh.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}
		}
	}
	}
}
