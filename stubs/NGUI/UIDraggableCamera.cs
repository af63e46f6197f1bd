// Stand-in for NGUI's UIDraggableCamera (the UI library can't be had here): a camera scrolled along the map's x axis.
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour {
	public float scrollFactor = 100f;

	/// <summary>
	/// A positive delta moves the camera towards lower x; a disabled camera stays.
	/// </summary>
	public void Scroll(float delta) {
		if (!enabled)
			return;
		Vector3 position = transform.position;
		transform.position = new Vector3(position.x - delta * scrollFactor, position.y, position.z);
	}
}
