/*
 * Tracks the player's battle statistics as a scene singleton: shots fired, shots that hit, kills
 * credited to the player id, and remaining health. Awake registers for level setup. Once a player
 * object exists, Init resets the four statistics to Zero and subscribes to the player's shots,
 * each fired bullet's hits, kill registrations and game over. At game over, CountFinalStats turns
 * the counters into value-and-star statistics, stores the star total for the level and raises
 * OnFinalStatsReady.
 */
using UnityEngine;
using RENLEZA.Game.Destroy;
using RENLEZA.Game.Attack;
using RENLEZA.Game.Attack.Targets;

namespace RENLEZA.Game
{
    public class PlayerStats : MonoBehaviour
    {
        public delegate void StatsEvent();
        public event StatsEvent OnFinalStatsReady;

        #region Singleton
        static PlayerStats _instance;
        public static PlayerStats Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<PlayerStats>();
                }
                return _instance;
            }
        }
        #endregion

        private const int World = 1;
        public int TotalShots { get; private set; }
        public int HitShots { get; private set; }
        public int KillsCounter { get; private set; }
        public int DropKillsGold { get; private set; }

        public Statistic KillsStatistic { get; private set; }
        public Statistic HealthStatistic { get; private set; }
        public Statistic AccuracyStatistic { get; private set; }
        public Statistic TotalStatistic { get; private set; }

        Destroyable playerDestroyable;

        bool FinalStatsReady;

        public int Accuracy
        {
            get
            {
                // With no shots the accuracy is 0 instead of dividing by zero. For example, 3 hits
                // from 4 shots gives 75. The clamp holds the result to 0–100 because hits can
                // outnumber shots.
                return Mathf.Clamp(TotalShots > 0 ? (int)((float)HitShots / TotalShots * 100) : 0, 0, 100);
            }
        }

        public int Health
        {
            get
            {
                // Percentage truncated to an int: 7.5 of 10 HP gives 75.
                return Mathf.Clamp((int)(playerDestroyable.HpCurrent / playerDestroyable.HpMax * 100), 0, 100);
            }
        }

        public class Statistic
        {
            public Statistic(int value, int gold, bool star)
            {
                Value = value;
                Gold = gold;
                Star = star;
            }

            /// <summary>
            /// Shared all-zero value that the statistics hold until game over replaces them.
            /// </summary>
            public static readonly Statistic Zero = new Statistic(0, 0, false);

            public int Value { get; private set; }
            public int Gold { get; private set; }
            public bool Star { get; private set; }
        }

        void Awake()
        {
            // Only the instance that becomes the singleton subscribes to level setup; a second
            // copy stays idle.
            if (_instance == null || _instance == this)
            {
                _instance = this;
                NetLevelSetup.Instance.OnInitCompleted += NetLevelSetup_OnInitCompleted;
            }
        }

        void Init(GameObject player)
        {
            HealthStatistic = Statistic.Zero;
            KillsStatistic = Statistic.Zero;
            AccuracyStatistic = Statistic.Zero;
            TotalStatistic = Statistic.Zero;

            var attacker = player.GetComponent<Attack.NetAttackerPlayer>();
            attacker.OnShot += netAttackerPlayer_OnShot;

            playerDestroyable = player.GetComponent<Destroyable>();

            TargetManager.instance.OnDeadRegistered += TargetManager_OnDeadRegistered;

            GameEvents.instance.OnGameOver += CountFinalStats;
        }

        void CountFinalStats(GameResult result)
        {
            var isWon = result == GameResult.Victory;
            // A repeated call only logs the error; the stats are still recounted and the event
            // raised again.
            if (FinalStatsReady)
            {
                Debug.LogError("redundant stats counting");
            }

            // Star rules: kills needs a victory and at least one kill, health needs full HP, and
            // accuracy needs 75 or more plus the kills star. Example: a win with 2 kills, 80
            // accuracy and 60 health gives 2 stars.
            bool starKills = isWon && KillsCounter > 0;
            bool starHealth = Health >= 100;
            bool starAccuracy = Accuracy >= 75 && starKills;

            KillsStatistic = new Statistic(KillsCounter, 0, starKills);
            HealthStatistic = new Statistic(Health, 0, starHealth);
            AccuracyStatistic = new Statistic(Accuracy, 0, starAccuracy);

            int totalStars = (starKills ? 1 : 0) + (starHealth ? 1 : 0) + (starAccuracy ? 1 : 0);

            // The total entry carries only the gold reward; its value and star are unused.
            TotalStatistic = new Statistic(0, GoldReward.instance.totalGoldReward, false);

            LevelStats.SetLevelStats(World, LevelLoadingController.CurrentSingleLevel, LevelStats.LevelType.Campaign, totalStars);

            FinalStatsReady = true;

            if (OnFinalStatsReady != null)
            {
                OnFinalStatsReady();
            }
        }

        void NetLevelSetup_OnInitCompleted(GameObject player)
        {
            if (player)
            {
                Init(player);
            }
        }

        void TargetManager_OnDeadRegistered(Target killed, int killer)
        {
            // Only kills whose killer id equals the shared player id are counted.
            if (killer == BattleID.playerID)
            {
                KillsCounter++;
            }
        }

        void netAttackerPlayer_OnShot(GameObject bullet)
        {
            TotalShots++;
            // Subscribing per bullet lets each fired bullet's collisions feed HitShots.
            bullet.GetComponent<Bullet>().OnHit += bullet_OnHit;
        }

        void bullet_OnHit(Bullet.CollisionResult result)
        {
            // Hitting or bouncing off a destroyable, or hitting another bullet, counts as a hit. A
            // bullet that bounces off one target and then hits another counts twice.
            if (result == Bullet.CollisionResult.HitDestroyable || result == Bullet.CollisionResult.BounceDestroyable || result == Bullet.CollisionResult.HitBullet)
            {
                HitShots++;
            }
        }
    }
}
