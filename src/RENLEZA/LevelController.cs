/*
 * Turns level flow into three events. OnGameStarted fires when NetLevelSetup reports the game
 * ready. OnGamePaused fires when the game menu shows its pause screen, and OnGameResumed when it
 * shows the game GUI again. Only the surviving instance subscribes, in Awake, and duplicates
 * remove their own component.
 */
using RENLEZA.Game;
using RENLEZA.UI;
using UnityEngine;

namespace RENLEZA
{
    public class LevelController : MonoBehaviour
    {
        public delegate void gameResumed();

        public delegate void gameStarted();

        public delegate void gamePaused();

        public event gameStarted OnGameStarted;

        public event gamePaused OnGamePaused;

        public event gameResumed OnGameResumed;

        private static LevelController _instance;

        public static LevelController Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<LevelController>();
                }
                return _instance;
            }
        }

        private bool _gameOverOnce;

        void Awake()
        {
            if (_instance == null || _instance == this)
            {
                _instance = this;

                // NetLevelSetup must exist here. Its OnGameReady is raised from the one-time
                // combiners-ready event, so this Awake must run before that event or OnGameStarted
                // never fires.
                NetLevelSetup.Instance.OnGameReady += StartGame;

                // GameMenu.GameInstance must exist when this Awake runs.
                GameMenu.GameInstance.OnShownPause += PauseGame;
                GameMenu.GameInstance.OnShownGameGUI += ResumeGame;
            }
            else
            {
                Destroy(this);
            }
        }

        void StartGame()
        {
            if (OnGameStarted != null)
            {
                OnGameStarted.Invoke();
            }
        }

        void PauseGame()
        {
            if (OnGamePaused != null)
            {
                OnGamePaused.Invoke();
            }
        }

        void ResumeGame()
        {
            if (OnGameResumed != null)
            {
                OnGameResumed.Invoke();
            }
        }
    }
}
