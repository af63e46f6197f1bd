/*
 * Binds the sound and music sliders to the stored user volumes. Start loads the saved values into
 * the sliders, registers change callbacks, then runs both handlers once so that the enabled and
 * disabled icons match. Each handler swaps the icons depending on whether the value is zero and
 * saves the volume. The music handler also applies the new volume to the music player.
 */
using UnityEngine;

namespace RENLEZA.UI {
    public class Settings : MonoBehaviour {

        public GameObject soundEnabled;
        public GameObject soundDisabled;
        public UISlider soundSlider;

        public GameObject musicEnabled;
        public GameObject musicDisabled;
        public UISlider musicSlider;

        private EventDelegate soundSlider_ValueChange;
        private EventDelegate musicSlider_ValueChange;
        void Start()
        {
            soundSlider.value = MyUserSettings.SoundVolume;
            musicSlider.value = MyUserSettings.MusicVolume;

            soundSlider_ValueChange = new EventDelegate(OnSoundSlider_ValueChange);
            musicSlider_ValueChange = new EventDelegate(OnMusicSlider_ValueChange);

            soundSlider.onChange.Add(soundSlider_ValueChange);
            musicSlider.onChange.Add(musicSlider_ValueChange);

            // Runs both handlers once so the icons reflect the loaded volumes before any user
            // input.
            OnSoundSlider_ValueChange();
            OnMusicSlider_ValueChange();
        }

        public void OnSoundSlider_ValueChange()
        {
            // Only an exact zero shows the disabled icon; any positive value, however small,
            // counts as enabled.
            if (soundSlider.value == 0) 
            {
                SetActive(soundDisabled, true);
                SetActive(soundEnabled, false);
            }
            else 
            { 
                SetActive(soundEnabled, true);
                SetActive(soundDisabled, false);
            }

            MyUserSettings.SetSoundVolume(soundSlider.value);
        }

        public void OnMusicSlider_ValueChange()
        {
            if (musicSlider.value == 0) 
            {
                SetActive(musicDisabled, true);
                SetActive(musicEnabled, false);
            }
            else 
            {
                SetActive(musicEnabled, true);
                SetActive(musicDisabled, false);
            }
            MyUserSettings.SetMusicVolume(musicSlider.value);

            // Music changes are also pushed to the live music player; the sound handler makes no
            // such call.
            MusicPlayer.instance.VolumeToSettings();
        }
        private void SetActive(GameObject go, bool active)
        {
            // Unassigned icon references are allowed; the call is skipped rather than failing.
            if (go)
                go.SetActive(active);
        }
    }
}
