// Stand-in for NGUI's UICenterOnChild (the UI library can't be had here): moves a carousel so that one of its items stands at the centre, and reports it.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour {
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	public GameObject centeredObject;

	/// <summary>
	/// Does at once what a finished swipe onto the target does.
	/// </summary>
	public void CenterOn(Transform target) {
		Vector3 item = target.localPosition;
		transform.localPosition = new Vector3(-item.x, -item.y, transform.localPosition.z);
		centeredObject = target.gameObject;
		if (onCenter != null)
			onCenter(centeredObject);
	}
}
