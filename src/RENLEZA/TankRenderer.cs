/*
 * Hides every child renderer on Awake. Update then turns them back on one per frame, in
 * GetComponentsInChildren order, and disables itself after the last one. Show reveals all at once
 * and stops Update.
 */
using UnityEngine;

namespace RENLEZA {
	public class TankRenderer : MonoBehaviour {

		public float rendTime;

		int currentRend = 0;

		Renderer[] renderers;

		void Awake() {
			renderers = this.GetComponentsInChildren<Renderer> ();

			foreach (Renderer rd in renderers) {
				rd.enabled = false;
			}
		}

		public void Show() {
			foreach (Renderer rd in renderers) {
				rd.enabled = true;
			}
			enabled = false;
		}

		void Update() {
			renderers [currentRend].enabled = true;
			currentRend++;
			if (currentRend >= renderers.Length) {
				enabled = false;
			}
		}
	}
}
