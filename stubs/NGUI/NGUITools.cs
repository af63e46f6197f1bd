// Stand-in for NGUI's NGUITools (the UI library can't be had here): the one helper the game calls.
using UnityEngine;

public static class NGUITools {
	public static void SetActiveSelf(GameObject go, bool state) {
		if (go.activeSelf != state)
			go.SetActive(state);
	}
}
