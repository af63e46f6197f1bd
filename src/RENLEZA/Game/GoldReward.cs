/*
 * Accumulates the player's gold total for a battle and announces each change. Gold comes in from
 * the player's catch events, which are wired once the level setup reports its player, and from
 * target deaths credited to the local player ID. Public methods double, add to, zero or divide the
 * total. Every write goes through the private setter, which raises OnGoldRewardUpdated with the
 * new value.
 */
using UnityEngine;
using RENLEZA.Game.Attack.Targets;

namespace RENLEZA.Game {
    public class GoldReward : MonoBehaviour {

        public delegate void goldRewardUpdated (int goldReward);
        public event goldRewardUpdated OnGoldRewardUpdated;

        private static GoldReward _instance;
        /// <summary>
        /// Returns the instance registered in Awake, or searches the scene if it is read before any
        /// Awake has run.
        /// </summary>
        public static GoldReward instance {
            get {
                if (_instance == null) {
                    _instance = GameObject.FindObjectOfType<GoldReward>();
                }

                return _instance;
            }
        }

        private int _totalGoldReward;

        public int totalGoldReward
        {
            get { return _totalGoldReward; }
            // Every change passes through here, so subscribers see each new total; with no
            // subscribers the event is skipped.
            private set { _totalGoldReward = value; if (OnGoldRewardUpdated != null) OnGoldRewardUpdated(_totalGoldReward); }
        }

        void Awake()
        {
            // The first instance to wake is kept; a later duplicate destroys only its own
            // component, not its GameObject.
            if (_instance == null || _instance == this)
            {
                _instance = this;
            }
            else {
                Destroy(this);
            }
        }

        // Use this for initialization
        void Start() {
            NetLevelSetup.Instance.OnInitCompleted += new NetLevelSetup.initCompleted(NetLevelSetup_OnInitCompleted);
            TargetManager.instance.OnDeadRegistered += new TargetManager.deadRegistered(TargetManager_OnDeadRegistered);
        }

        void NetLevelSetup_OnInitCompleted(GameObject player)
        {
            // A null or destroyed player object leaves catch events unwired, so only kill rewards
            // count.
            if (player)
            {
                player.GetComponent<PlayerHost>().OnCatchGold += new PlayerHost.catchDrop(GoldReward_OnCatchGold);
            }
        }

        void GoldReward_OnCatchGold(int value)
        {
            totalGoldReward += value;
        }

        void TargetManager_OnDeadRegistered(Target target, int killer)
        {
            // Only kills credited to the local player add gold; targets without a DropReward add
            // nothing.
            if (killer == BattleID.playerID)
            {
                DropReward drop = target.GetComponent<DropReward>();
                if (drop)
                {
                    totalGoldReward += drop.goldReward;
                }
            }
        }

        public void DoubleReward() {
            // For example, 150 becomes 300 and raises a single update event.
            totalGoldReward *= 2;
        }

        public void AddReward(int value) {
            totalGoldReward += value;
        }

        public void ZeroReward() {
            totalGoldReward = 0;
        }

        public void DevideReward(int devider) {
            // Integer division truncates: a total of 7 divided by 2 becomes 3.
            totalGoldReward = totalGoldReward / devider;
        }
    }
}
