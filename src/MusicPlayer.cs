/*
 * Keeps a single music player alive across scene loads and plays random clips from either the menu
 * list or the game list, depending on the active scene's build index. Awake claims the singleton,
 * subscribes to sceneLoaded and marks the object to survive loads. Each load sets the menu/game
 * mode and restarts music when the index changed. Update stops a clip from the wrong list and
 * starts a new random one whenever nothing is playing, unless Stop was called. Stifle lowers the
 * volume for a while before settings are restored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour
{
    //singelton
    static MusicPlayer _instance;

    //Private Variables
    AudioSource aSource;
    /// <summary>
    /// -1 matches no build index, so the first scene load always counts as a change and calls Play.
    /// </summary>
    int currentLevel = -1;

    /// <summary>
    /// While stifle is set, Update adds frame time to stifleTimer until it reaches stifleTime.
    /// </summary>
    bool stifle;
    float stifleTime;
    float stifleTimer;
    /// <summary>
    /// Set by Stop so Update does not restart music on its own; Play clears it.
    /// </summary>
    bool stop;

    bool inGame;
    /// <summary>
    /// Record which list the current clip came from, so Update can stop a clip that no longer fits
    /// the mode.
    /// </summary>
    bool menuTrack;
    bool gameTrack;
    
    //Public Variables
    public List<AudioClip> menu_List;
    public List<AudioClip> game_List;

    #region main functions
    public static MusicPlayer instance
    {
        get
        {
            if (_instance == null)
            {
                // AddComponent also adds the AudioSource required by the attribute and runs Awake
                // at once, which registers the scene handler.
                _instance = FindObjectOfType<MusicPlayer>();
                if (_instance == null)
                {
                    _instance = new GameObject("MusicPlayer").AddComponent<MusicPlayer>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }
            return _instance;
        }
    }

    bool InMenu
    {
        get
        {
            return !inGame;
        }
    }

    bool InGame
    {
        get
        {
            return inGame;
        }
    }

    private void Awake()
    {
        // Any second copy destroys itself; the parent is cleared because DontDestroyOnLoad needs a
        // root object.
        if (_instance == null || _instance == this)
        {
            _instance = this;
            transform.parent = null;
            aSource = GetComponent<AudioSource>();
            VolumeToSettings();
            SceneManager.sceneLoaded += SceneManager_sceneLoaded;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        if (_instance == this)
        {
            int sceneCheck = SceneManager.GetActiveScene().buildIndex;

            // Build indices 0 to 2 count as menu scenes; 3 and up count as game scenes.
            if (sceneCheck > 2)
            {
                inGame = true;
            }
            else
            {
                inGame = false;
            }

            // Reloading the same scene keeps the current track instead of picking a new one.
            if (currentLevel != sceneCheck)
            {
                Play();         

            }

            currentLevel = sceneCheck;
        }
    }

    void PlayClip(AudioClip clip)
    {
        aSource.clip = clip;
        aSource.Play();
    }

    public void Play()
    {
        stop = false;
        if (MyUserSettings.MusicEnabled)
        {
            PlayRandomTrack();
        }
    }

    public void Stop()
    {
        stop = true;
        aSource.Stop();
    }

    private void Update()
    {
        if(InMenu && !menuTrack)
        {
            // After this stop, the check below sees nothing playing and picks a clip from the
            // right list.
            aSource.Stop();
        }
        
        if(InGame && !gameTrack)
        {
            aSource.Stop();
        }

        if(MyUserSettings.MusicEnabled && !stop && !aSource.isPlaying)
        {
            PlayRandomTrack();
        }

        if(stifle == true)
        {
            // Stifle(3) keeps the volume at most 0.2 for about three seconds of frames, then
            // restores MusicVolume.
            if (stifleTimer >= stifleTime)
            {
                VolumeToSettings();
                stifleTimer = 0;
                stifle = false;
            }
            else
            {
                stifleTimer += Time.deltaTime;
            }
        }

    }

    public void PlayRandomTrack ()
    {
        List<AudioClip> currentList = null;

        if(InMenu && menu_List.Count > 0)
        {   
                currentList = menu_List;

                menuTrack = true;
                gameTrack = false;
        }
        else if(InGame && game_List.Count > 0)
        {
            currentList = game_List;

            menuTrack = false;
            gameTrack = true;
        }

        if (currentList != null)
        {
            // The integer overload excludes the upper bound, so the index runs from 0 to Count -
            // 1.
            int track = Random.Range(0, currentList.Count);
            PlayClip(currentList[track]);
        }
    }
    #endregion
    #region Volume Funcitons
    public void VolumeToSettings()
    {
        aSource.volume = MyUserSettings.MusicVolume;
    }

    public void Stifle(float time)
    {
        // Only lowers the volume; a setting already below 0.2 is left as it is.
        if (aSource.volume > .2f)
        {
            aSource.volume = .2f;
        }
        stifleTime = time;
        stifle = true;

    }
    #endregion
}
