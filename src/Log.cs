/*
 * Keeps one Log component alive across scene loads. The static instance property finds one in the
 * loaded scenes or creates one on first use. Awake registers the first copy, sets up a 32-point
 * green text style and marks the object to survive loads.
 */
using System.Collections.Generic;
using UnityEngine;

public class Log : MonoBehaviour
{
	private GUIStyle style;

	public static Log instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<Log>();
			}

			if (_instance == null)
			{
				// No Log exists yet, so a new object is made; AddComponent runs Awake, which
				// registers it.
				var obj = new GameObject("Log");
				_instance = obj.AddComponent<Log> ();
			}
			return _instance;
		}
	}

	void Awake()
	{
		// A later copy, such as one in a scene loaded again, removes itself.
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		_instance = this;
		style = new GUIStyle();
		style.fontSize = 32;
		style.normal.textColor = Color.green;
		DontDestroyOnLoad(gameObject);
	}

	List<string> logHistory = new List<string>();

	public void Add(string text)
	{
	}

	static Log _instance = null;
}
