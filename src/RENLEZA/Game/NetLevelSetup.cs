/*
 * Drives level start-up through states. Awake waits for CombineController to report every combiner
 * ready. Then the local player is spawned from the selected tank type with team value 1 at start
 * point 0, and OnInitCompleted is raised with the new object. The state then moves straight to
 * GameReady and OnGameReady is raised. A duplicate instance removes its own component instead.
 */
using UnityEngine;

namespace RENLEZA.Game
{
        public class NetLevelSetup : MonoBehaviour
        {
                private static NetLevelSetup _instance;
                public static NetLevelSetup Instance
                {
                        get
                        {
                                if (_instance == null)
                                {
                                        _instance = FindObjectOfType<NetLevelSetup>();
                                }
                                return _instance;
                        }
                }

                public delegate void initCompleted(GameObject player);
                public event initCompleted OnInitCompleted;

                public delegate void gameReady();
                public event gameReady OnGameReady;

                public State state;

                private bool _isMasterClient;
                public bool isMasterClient
                {
                        get { return _isMasterClient; }
                }

                public enum State
                {
                        Loading, //pre init
                        LoadingOther,
                        InstantiatePlayer,
                        InstantiatePlayerOther,
                        GameReady,
                }

                void Awake()
                {
                        if (_instance == null || _instance == this)
                        {
                                _instance = this;

                                state = State.Loading;

                                // A CombineController must be in the scene. Its event fires only
                                // once, so this subscription must exist before the last combiner
                                // reports ready, or start-up never continues.
                                CombineController.instance.OnAllCombinersReady += CombineController_OnAllCombinersReady;
                        }
                        else
                        {
                                Destroy(this);
                        }
                }

                void CombineController_OnAllCombinersReady()
                {
                        state = State.InstantiatePlayer;
                        // Spawning comes first, so OnInitCompleted listeners receive the player
                        // object before OnGameReady, and with it LevelController.OnGameStarted,
                        // fires.
                        InstPlayer(1, 0);
                        StartGame();
                }

                void InstPlayer(byte team, int startPos)
                {
                        state = State.InstantiatePlayer;

                        // The byte team value is cast directly to Team, and the tank type comes
                        // from Player.instance.
                        GameObject newPlayer = InstController.instance.InstantiatePlayer(Player.instance.selectedTankType,
                                (Team)team, startPos);

                        if (OnInitCompleted != null)
                                OnInitCompleted(newPlayer);
                }

                void StartGame()
                {
                        state = State.GameReady;
                        if (OnGameReady != null)
                                OnGameReady();
                }
        }
}
