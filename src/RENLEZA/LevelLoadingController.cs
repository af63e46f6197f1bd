using UnityEngine;
using UnityEngine.SceneManagement;

namespace RENLEZA
{
    /// <summary>
    /// Boot scene singleton holding the chosen game and level; loads the menu, shop and level
    /// scenes.
    /// </summary>
    public class LevelLoadingController : MonoBehaviour
    {
        public static GameType gameType;
        public static SingleGameType SingleGameType;
        public static int NextSingleLevel;
        public static int CurrentSingleLevel;

        private static LevelLoadingController _instance;

        public static LevelLoadingController instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<LevelLoadingController>();
                }
                return _instance;
            }
        }

        public void StartGame()
        {
            CurrentSingleLevel = NextSingleLevel;
            LoadLevel();
        }

        public void LoadNext()
        {
            // Also chosen on the map, so the map centres there afterwards.
            NextSingleLevel = CurrentSingleLevel + 1;
            StartGame();
        }

        public void Restart()
        {
            LoadLevel();
        }

        public void LoadMenu()
        {
            SceneManager.LoadScene("Menu");
        }

        public void LoadShop()
        {
            SceneManager.LoadScene("Shop");
        }

        private void LoadLevel()
        {
            BattleID.Clear();
            SceneManager.LoadScene("Level" + CurrentSingleLevel);
        }
    }
}
