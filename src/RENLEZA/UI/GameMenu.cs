/*
 * Menu for the game scene that moves between nodes on game events: game ready goes to hideLoading,
 * game start to the game GUI, and game over to the win or lose node. It subscribes in Awake and
 * unsubscribes in OnDestroy. It re-raises activations of the game GUI and pause nodes, and the end
 * of the loading tweens, as its own events.
 */
using RENLEZA.Game;
using RENLEZA.UI.Nodes;
using UnityEngine;

namespace RENLEZA.UI
{
    public class GameMenu : Menu
    {
        public event MenuEvent OnShownGameGUI;
        public event MenuEvent OnShownPause;
        public event MenuEvent OnStartGame;
        /// <summary>
        /// Cached apart from Menu's instance so callers get the GameMenu type.
        /// </summary>
        private static GameMenu _GameInstance;

        public static GameMenu GameInstance
        {
            get
            {
                if (_GameInstance == null)
                {
                    _GameInstance = FindObjectOfType<GameMenu>();
                }
                return _GameInstance;
            }
        }

        public MenuNode WinMenu;
        public MenuNode LoseMenu;
        public MenuNode GameGUI;
        public MenuNode PauseMenu;
        public MenuNode hideLoading;

        protected override void Awake()
        {
            base.Awake();
            GameGUI.OnCurrent_A += MenuNode_OnGameGUI;
            PauseMenu.OnCurrent_A += MenuNode_OnPause;
            GameEvents.instance.OnGameOver += OnGameOver;
            GameEvents.instance.OnGameStarted += ShowGameGUI;
            NetLevelSetup.Instance.OnGameReady += OnGameReady;
            // The callback is never removed here, so OnStartGame fires every time both loading
            // tweens finish, not just the first time.
            UILoading.instance.AddOnFinished(OnLoadingHided);
        }

        void OnLoadingHided()
        {
            if (OnStartGame != null)
            {
                OnStartGame();
            }
        }

        private void OnDestroy()
        {
            if (LevelController.Instance != null)
            {
                LevelController.Instance.OnGameStarted -= ShowGameGUI;
            }

            if (GameEvents.instance != null)
            {
                GameEvents.instance.OnGameOver -= OnGameOver;
                GameEvents.instance.OnGameStarted -= ShowGameGUI;
            }

            if (NetLevelSetup.Instance != null)
            {
                NetLevelSetup.Instance.OnGameReady -= OnGameReady;
            }
        }

        private void OnGameReady()
        {
            MoveTo(hideLoading);
        }

        void ShowGameGUI()
        {
            MoveTo(GameGUI);
        }

        /// <summary>
        /// Every result other than Victory goes to the lose menu.
        /// </summary>
        private void OnGameOver(GameResult result)
        {
            if (result == GameResult.Victory)
            {
                MoveTo(WinMenu);
            }
            else
            {
                MoveTo(LoseMenu);
            }
        }

        /// <summary>
        /// Called from the node's LateUpdate once its state has actually switched to Active.
        /// </summary>
        private void MenuNode_OnGameGUI()
        {
            Execute(OnShownGameGUI);
        }

        private void MenuNode_OnPause()
        {
            Execute(OnShownPause);
        }
    }
}
