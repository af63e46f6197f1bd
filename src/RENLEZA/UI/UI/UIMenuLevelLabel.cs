/*
 * Writes "Level " followed by the chosen level number into the label each time it is enabled, e.g.
 * Level 4.
 */
using UnityEngine;

namespace RENLEZA.UI.UI
{
    public class UIMenuLevelLabel : MonoBehaviour
    {
        public UILabel levelLabel;
        private const string MULTIPLAYER = "Duel";
        private const string LEVELTEXT = "Level ";

        private void OnEnable()
        {
            levelLabel.text = LEVELTEXT + LevelLoadingController.NextSingleLevel;
        }
    }
}
