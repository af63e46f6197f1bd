// Stand-in for NGUI's UIWidget (the UI library can't be had here): depth, colour and an anchor that is recorded, with no layout pass.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public int depth;
	public Color color = Color.white;

	public GameObject anchorTarget;
	public int anchorLeft;
	public int anchorBottom;
	public int anchorRight;
	public int anchorTop;

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top) {
		anchorTarget = go;
		anchorLeft = left;
		anchorBottom = bottom;
		anchorRight = right;
		anchorTop = top;
	}
}
