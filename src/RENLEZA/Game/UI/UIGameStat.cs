/*
 * When PlayerStats reports that final stats are ready, shows the chosen statistic's value on the
 * label and turns the star widget on or off by that statistic's Star flag.
 */
using UnityEngine;

namespace RENLEZA.Game.UI
{
    public class UIGameStat : MonoBehaviour
    {
        public GameStat gameStat;
        PlayerStats ps;
        public UILabel valueLabel;
        public UIWidget starWidget;

        void Start()
        {
            ps = PlayerStats.Instance;
            // The subscription happens in Start, so final stats raised before this Start has run
            // are not shown.
            ps.OnFinalStatsReady += PlayerStats_OnFinalStatsReady;
        }

        void PlayerStats_OnFinalStatsReady()
        {
            int value = 0;
            bool star = false;
            // A gameStat other than Accuracy, Health or Kills leaves the value at 0 and shows no
            // star.
            switch(gameStat)
            {
                case GameStat.Accuracy:
                {
                    value = ps.AccuracyStatistic.Value;
                    star = ps.AccuracyStatistic.Star;
                    break;
                }
                case GameStat.Health:
                {
                    value = ps.HealthStatistic.Value;
                    star = ps.HealthStatistic.Star;
                    break;
                }
                case GameStat.Kills:
                {
                    value = ps.KillsStatistic.Value;
                    star = ps.KillsStatistic.Star;
                    break;
                }
            }
            valueLabel.text = value.ToString();
            starWidget.gameObject.SetActive(star);
        }
    }
}
