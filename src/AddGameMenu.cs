using UnityEngine;

[ExecuteInEditMode]
public class AddGameMenu : MonoBehaviour {
	public GameObject gameMenuPref;
	
	[SerializeField]
	private GameObject gm;
	
	/// <summary>
	/// Runs in edit mode too; the null check stops repeat instantiation, and gm is saved with the
	/// scene, so a menu made in the editor is not made again when the scene opens.
	/// </summary>
	void OnEnable() {
		if(gm == null) {
			gm = Instantiate(gameMenuPref, Vector3.zero, Quaternion.identity) as GameObject;
		}
	}
}
