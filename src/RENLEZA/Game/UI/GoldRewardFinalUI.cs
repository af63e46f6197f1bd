/*
 * At game over, animates the label up to the total gold reward. It then subscribes to later reward
 * updates and shows those immediately by switching the label to no animation.
 */
using UnityEngine;

namespace RENLEZA.Game.UI
{
    public class GoldRewardFinalUI : MonoBehaviour
    {
        public GoldLabelUpdate goldLabelUpdate;

        void Start()
        {
            GameEvents.instance.OnGameOver += GameEvents_OnGameOver;
        }

        void GameEvents_OnGameOver(GameResult gameResult)
        {
            goldLabelUpdate.SetNextValue(GoldReward.instance.totalGoldReward);
            GoldReward.instance.OnGoldRewardUpdated += GoldReward_OnGoldRewardUpdated;
        }

        void GoldReward_OnGoldRewardUpdated(int goldReward)
        {
            goldLabelUpdate.animationMode = GoldLabelUpdate.AnimationMode.None;
            goldLabelUpdate.SetNextValue(goldReward);
        }
    }
}
