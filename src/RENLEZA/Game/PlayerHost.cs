/*
 * Sets up the player's tank from its TankData in Awake, pushing max HP, max speed and a shortened
 * fire cooldown into sibling components. It also reports touched drops through the gold or health
 * event before telling the drop it was caught.
 */
using UnityEngine;
using RENLEZA.Game.Destroy;
using RENLEZA.Game.Move;

namespace RENLEZA.Game
{
    public class PlayerHost : MonoBehaviour
    {
        public delegate void catchDrop(int value);
        public event catchDrop OnCatchGold;
        public event catchDrop OnCatchHealth;

        public TankType tankType;
        TankData _tankData;

        public BattleID battleID;

        public TankData tankData
        {
            get
            {
                if (_tankData == null)
                {
                    // Loaded on first access and cached, so Awake can read stats without a
                    // separate setup step.
                    _tankData = TankDataManager.instance.GetTankData(tankType);
                }
                return _tankData;
            }
        }

        void Awake()
        {
            GetComponent<Destroyable>().SetMaxHP(tankData.currentStats.health);

            GetComponent<Moving>().SetMaxSpeed(tankData.currentStats.speed);

            var attacker = GetComponent<Attack.NetAttackerPlayer>();
            // Each fireRate point takes 0.05 off the cooldown. The result is floored at 0.3 and
            // never raised above the current value. For example, a cooldown of 1.0 with fireRate 4
            // becomes 0.8.
            attacker.cooldownInc = Mathf.Clamp(attacker.cooldownInc - 0.05f * tankData.currentStats.fireRate, 0.3f, attacker.cooldownInc);

        }

        void OnTriggerEnter(Collider other) 
        {
            // Looks at the root so a trigger collider on any child of the drop is found.
            var drop = other.transform.root.GetComponent<DropController>();
            if (drop)
            {
                if (drop.dropType == DropController.DropType.Gold)
                {
                    if (OnCatchGold != null)
                    {
                        OnCatchGold(drop.value);
                    }
                }
                if (drop.dropType == DropController.DropType.Health)
                {
                    if (OnCatchHealth != null)
                    {
                        OnCatchHealth(drop.value);
                    }
                }
                // Catch is called for every drop type after the matching event, even if no
                // listener is attached.
                drop.Catch();
            }
        }
    }
}
