/*
 * When enabled, including in the editor, snaps the local position of this object and every
 * descendant to a grid of 1/roundValue steps. It then sets fixed heights for objects with certain
 * names.
 */
using UnityEngine;

namespace Utility
{
	[ExecuteInEditMode]
	public class Round : MonoBehaviour {
		public int roundValue = 0;

		void OnEnable() {
			// RoundV divides by roundValue, so zero or negative values skip rounding.
			if (roundValue > 0) {
				RoundChildrens ();
			}
		}

		void RoundChildrens() {
			Transform[] childs = this.GetComponentsInChildren<Transform> ();
			foreach (Transform ts in childs) {
				float pX = ts.localPosition.x;
				float pY = ts.localPosition.y;
				float pZ = ts.localPosition.z;
				pX = RoundV (pX);
				pY = RoundV (pY);
				pZ = RoundV (pZ);

				ts.localPosition = new Vector3 (pX, pY, pZ);

				if (ts.name == "wall big") {
					if (ts.localScale.y == 1.5f) {
						ts.localPosition = new Vector3 (pX, +0.25f, pZ);
					}
				}

				if (ts.name == "WallGroup") {
						ts.localPosition = new Vector3 (pX, 0.5f, pZ);
				}
			}
		}

		float RoundV(float value) {
			value = value * roundValue;
			// Adding half away from zero makes the truncating int cast round to nearest: with
			// roundValue 2, 1.3 gives 2.6, 3.1, 3, then 1.5.
			value = value + 0.5f * Mathf.Sign(value);
			value = (int)value;
			value = value / roundValue;
			return value;
		}
	}
}
