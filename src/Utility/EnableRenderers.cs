/*
 * At Start, also in the editor, turns on the mesh renderers of this object and its active
 * children.
 */
using UnityEngine;

namespace Utility {
	[ExecuteInEditMode]
	public class EnableRenderers : MonoBehaviour {
		void Start() {
			MeshRenderer[] mrs = GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer mr in mrs) {
				mr.enabled = true;
			}
		}
	}
}
