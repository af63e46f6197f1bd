/*
 * Relays menu start, pause and resume events as game events, keeps the two teams' stats and
 * announces the game result once. The shared instance is set in Awake or found on first access,
 * and either path subscribes to GameMenu.GameInstance through Init, guarded to run once per
 * instance. LaunchGameOver latches on its first call and starts a coroutine that waits for two
 * end-of-frame points, then raises OnGameOver with Victory when the winner is PlayerTeam and
 * Defeat otherwise.
 */
using UnityEngine;
using System.Collections;
using RENLEZA.UI;

namespace RENLEZA.Game
{
    public class GameEvents : MonoBehaviour
    {
        public delegate void GameEvent();
        public event GameEvent OnGameStarted;
        public event GameEvent OnGamePaused;
        public event GameEvent OnGameResumed;
        public delegate void GameResultEvent(GameResult gameResult);
        public event GameResultEvent OnGameOver;

        private static GameEvents _instance;
        public static GameEvents instance
        {
            get
            {
                // The lookup runs only while no instance is stored, so calling Init here covers
                // access before this object's Awake has run.
                if (_instance == null)
                {
                    _instance = FindObjectOfType<GameEvents>();

                    if (_instance)
                    {
                        _instance.Init();
                    }
                }
                return _instance;
            }
            private set
            {
                _instance = value;
            }
        }

        bool _initialized = false;

        void Init()
        {
            // Both Awake and the getter call Init; without this guard each call would add another
            // handler and every menu event would be relayed twice.
            if (!_initialized)
            {
                _initialized = true;
                GameMenu.GameInstance.OnStartGame += StartGame;
                GameMenu.GameInstance.OnShownPause += PauseGame;
                GameMenu.GameInstance.OnShownGameGUI += ResumeGame;
            }
        }

        void StartGame()
        {
            if (OnGameStarted != null)
                OnGameStarted();
        }

        void PauseGame()
        {
            if (OnGamePaused != null)
                OnGamePaused();
        }

        void ResumeGame()
        {
            if (OnGameResumed != null)
                OnGameResumed();
        }

        public static Team PlayerTeam
        {
            get
            {
                // The player's side is fixed to Team1, so GameOver reports Victory only when Team1
                // wins.
                return Team.Team1;
            }
        }
        public static Team Opposite(Team team)
        {
            switch (team)
            {
                case Team.Team1:
                    return Team.Team2;
                case Team.Team2:
                    return Team.Team1;
                default:
                    return Team.Neutral;
            }
        }

        public TeamStats teamStats1;
        public TeamStats teamStats2;

        public TeamStats StatsFor(Team team)
        {
            switch (team)
            {
                case Team.Team1:
                    return teamStats1;
                case Team.Team2:
                    return teamStats2;
                default:
                    // Any team other than Team1 or Team2 logs an error and still falls back to
                    // teamStats1.
                    Debug.LogError("Assertion error: unreachable code");
                    return teamStats1;
            }
        }

        bool _gameOverLaunched = false;
        public void LaunchGameOver(Team winner)
        {
            // Later calls are ignored, so several rules reaching a win condition start only one
            // game over.
            if (_gameOverLaunched)
                return;

            _gameOverLaunched = true;
            StartCoroutine(GameOver(winner));
        }

        IEnumerator GameOver(Team winner)
        {
            // ожидаем конца кадра, чтобы все объекты успели удалить свои компоненты OnDestroy()
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            GameResult gameResult = (PlayerTeam == winner) ? GameResult.Victory : GameResult.Defeat;

            if (OnGameOver != null)
                OnGameOver(gameResult);
        }

        void Awake()
        {
            instance = this;
            Init();
        }
    }
}
