/*
 * Passes every gold reward update from GoldReward's shared instance to the label, which animates
 * according to its own mode.
 */
using UnityEngine;

namespace RENLEZA.Game.UI
{
    public class GoldRewardUI : MonoBehaviour
    {
        public GoldLabelUpdate goldLabelUpdate;
        void Start()
        {
            GoldReward.instance.OnGoldRewardUpdated += GoldReward_OnGoldRewardUpdated;
        }

        void GoldReward_OnGoldRewardUpdated(int goldReward)
        {
            goldLabelUpdate.SetNextValue(goldReward);
        }
    }
}
