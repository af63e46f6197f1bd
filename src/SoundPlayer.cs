/*
 * Plays short one-shot sound effects through a single AudioSource, scaled by the user's sound
 * volume and silent when sounds are disabled. The instance getter finds or creates the player.
 * Awake destroys extra copies.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundPlayer : MonoBehaviour
{
	//singelton
	private static SoundPlayer _instance;
	public static SoundPlayer instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<SoundPlayer>();
				if (_instance == null)
				{
					_instance = new GameObject("SoundPlayer").AddComponent<SoundPlayer>();
					// A created object has no AudioSource of its own, so one is added here.
					_instance.gameObject.AddComponent<AudioSource>();
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
			return _instance;
		}
	}
    private AudioSource _audioSource;
    private static Dictionary<string, AudioClip> sounds;
    AudioSource audioSource
	{
		get
		{
			if (_audioSource == null)
			{
				// Fetched lazily so a call that comes before Awake still finds the source.
				_audioSource = GetComponent<AudioSource>();
			}
			return _audioSource;
		}
		set
		{
			_audioSource = value;
		}
	}

	public AudioClip click;

    private void Awake()
    {
        if (_instance == null || _instance == this)
        {
            _instance = this;
            audioSource = GetComponent<AudioSource>();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void Play(AudioClip clip)
    {
        if (MyUserSettings.SoundEnabled)
            audioSource.PlayOneShot(clip, MyUserSettings.SoundVolume);
     }

    public void Play(AudioClip clip, float volume)
    {
        // The requested volume is capped at the user setting: with SoundVolume 0.5, Play(clip,
        // 0.9) plays at 0.5, while 0.3 stays 0.3.
        if(volume > MyUserSettings.SoundVolume)
        {
            volume = MyUserSettings.SoundVolume;
        }

        if (MyUserSettings.SoundEnabled)
            audioSource.PlayOneShot(clip, volume);
    }

    public void PlayClick()
    {
        Play(click);
    }
}
