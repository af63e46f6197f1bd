/*
 * At Start, sets the label to Level followed by LevelLoadingController.CurrentSingleLevel; the
 * text is not updated afterwards.
 */
using UnityEngine;

namespace RENLEZA.Game.UI
{
    public class UILevelLabel : MonoBehaviour
    {
        private const string FIGHT = "Fight!";
        private const string LEVELTEXT = "Level ";

        public UILabel levelLabel;

        void Start()
        {
            levelLabel.text = LEVELTEXT + LevelLoadingController.CurrentSingleLevel;
        }
    }
}
