/*
 * Keeps this object alive across scene loads, starting from its Awake.
 */
using UnityEngine;

namespace Utility {
	public class DontDestroyOnLoad : MonoBehaviour {
		void Awake() {
			DontDestroyOnLoad(gameObject);
		}
	}
}
