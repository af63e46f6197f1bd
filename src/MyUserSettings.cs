/*
 * Keeps the sound and music volumes in PlayerPrefs under two keys, reading 1 when nothing is
 * stored, so both count as enabled until set. The setters store the value as given, and any value
 * of 0 or below reads as disabled.
 */
using UnityEngine;

/// <summary>
/// Sound and music volumes, 0 to 1, kept in PlayerPrefs; each is enabled above 0.
/// </summary>
public static class MyUserSettings
{
    private const string SOUND_VOLUME = "SoundVolume";
    private const string MUSIC_VOLUME = "MusicVolume";

    public static float SoundVolume { get { return PlayerPrefs.GetFloat(SOUND_VOLUME, 1f); } }

    public static float MusicVolume { get { return PlayerPrefs.GetFloat(MUSIC_VOLUME, 1f); } }

    public static bool SoundEnabled { get { return SoundVolume > 0f; } }

    public static bool MusicEnabled { get { return MusicVolume > 0f; } }

    public static void SetSoundVolume(float value)
    {
        PlayerPrefs.SetFloat(SOUND_VOLUME, value);
    }

    public static void SetMusicVolume(float value)
    {
        PlayerPrefs.SetFloat(MUSIC_VOLUME, value);
    }
}
