/*
 * Fills one stat row: it sends the stat value and its gold to their labels and shows the star only
 * when asked.
 */
using UnityEngine;

namespace RENLEZA.Game.UI
{
    public class Stat : MonoBehaviour
    {

        public GoldLabelUpdate valueLabelUpdate;
        public GoldLabelUpdate goldLabelUpdate;

        public UISprite Star;

        public void SetStat(bool showStar, int statValue, int goldValue)
        {
            valueLabelUpdate.SetNextValue(statValue);
            goldLabelUpdate.SetNextValue(goldValue);
            Star.gameObject.SetActive(showStar);
        }
    }
}
