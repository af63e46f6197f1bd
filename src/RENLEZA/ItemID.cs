/*
 * Attaches a string identifier to a game object.
 */
using UnityEngine;

namespace RENLEZA {
	public class ItemID : MonoBehaviour {
		public string id;
	}
}
