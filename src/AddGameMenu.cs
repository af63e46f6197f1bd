using UnityEngine;

[ExecuteInEditMode]
public class AddGameMenu : MonoBehaviour {
	public GameObject gameMenuPref;
	
	private GameObject gm;
	
	/// <summary>
	/// Runs in edit mode too; the null check stops repeat instantiation while this component lives.
	/// </summary>
	void OnEnable() {
		if(gm == null) {
			gm = Instantiate(gameMenuPref, Vector3.zero, Quaternion.identity) as GameObject;
		}
	}
}
