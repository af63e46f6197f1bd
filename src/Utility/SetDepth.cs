/*
 * When enabled with a non-negative depth, gives each UIWidget below this object, inactive ones
 * included, that depth plus its number of levels below this transform.
 */
using UnityEngine;

namespace Utility
{
	[ExecuteInEditMode]
	public class SetDepth : MonoBehaviour {
		public int depth = -1;

		void OnEnable () {
			if (depth >= 0)
			{
				UIWidget[] widget = this.GetComponentsInChildren<UIWidget>(true);
				foreach (UIWidget wdg in widget) {
					if (wdg.transform == this.transform) {
						wdg.depth = depth;
					} else {
						int counter = 0;
						var parent = wdg.transform.parent;
						counter++;
						while (parent != this.transform) {
							parent = parent.parent;
							counter++;
						}
						// A widget on a direct child gets depth + 1, on a grandchild depth + 2.
						wdg.depth = depth + counter;

					}
				}

			}
		}
	}
}
