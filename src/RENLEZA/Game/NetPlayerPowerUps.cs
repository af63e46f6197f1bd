/*
 * Copies the power-up flags chosen in PUController onto the player's tank at Start and applies
 * them, together with the tank's base stats, to its Destroyable, NetAttackerPlayer and Moving
 * components, then raises OnPowerUpsReady. Each component is skipped when absent.
 */
using UnityEngine;
using RENLEZA.Game.Attack;
using RENLEZA.Game.Destroy;
using RENLEZA.Game.Move;


namespace RENLEZA.Game
{
    public class NetPlayerPowerUps : MonoBehaviour
    {
        #region Events
        public event PowerUpsReady OnPowerUpsReady = null;
        #endregion Events

        #region PowerUps flags

        [Header("PU Attacker")]
        public bool PU_BouncyBullets = false;
        public bool PU_SniperBullets = false;
        public bool PU_HeavyBullets = false;
        public bool PU_ClusterBullets = false;

        [Header("PU Destroyable")]
        public bool PU_Health = false;
        public bool PU_Speed = false;
        public bool PU_Fire = false;
        public bool PU_Reflection = false;

        private PlayerHost host = null;
        #endregion

        private void Awake()
        {
            host = GetComponent<PlayerHost>();
        }

        protected void Start()
        {
            SetPowerUps(PUController.Instance.powerUps);
            ApplyPowerUps();
        }

        protected void SetPowerUps(PUController.PowerUps powerUps)
        {
            PU_BouncyBullets = powerUps.PU_BouncyBullets;
            PU_SniperBullets = powerUps.PU_SniperBullets;
            PU_HeavyBullets = powerUps.PU_HeavyBullets;
            PU_ClusterBullets = powerUps.PU_ClusterBullets;

            PU_Health = powerUps.PU_Health;
            PU_Speed = powerUps.PU_Speed;
            PU_Fire = powerUps.PU_Fire;
            PU_Reflection = powerUps.PU_Reflection;
        }

        protected void ApplyPowerUps()
        {
            // Max HP is set from the tank stats before the health power-up is applied, so that
            // boost builds on the base value.
            Destroyable destroyable = GetComponent<Destroyable>();
            if (destroyable)
            {
                destroyable.SetMaxHP(host.tankData.currentStats.health);
                if (PU_Health)
                {
                    destroyable.TakeHealingAndBoostMaxHp(3f);
                }
                if (PU_Reflection)
                {
                    destroyable.reflection += 0.5f;
                }
            }

            NetAttackerPlayer attacker = GetComponent<NetAttackerPlayer>();
            if (attacker)
            {
                // Cooldown grows with fireRate: a rate of 1 gives 1 second, a rate of 3 gives 1.4
                // seconds.
                attacker.cooldownTime = 1f + 0.2f * (host.tankData.currentStats.fireRate - 1);

                TankTower tankTower = attacker.tankTower;
                // The current prefab is cloned and the clone, once configured and deactivated,
                // replaces tankTower.bulletPrefab, so later shots copy these settings; each call
                // builds on whatever the prefab already holds.
                GameObject bulletObj = (GameObject)Instantiate(tankTower.bulletPrefab, Vector3.forward, Quaternion.identity);
                Bullet bullet = bulletObj.GetComponent<Bullet>();
                if (host == null)
                    host = GetComponent<PlayerHost>();
                bullet.ownerID = host.battleID.id;
                bullet.damage = host.tankData.currentStats.damage;

                int bulletScale = 1;

                if (PU_BouncyBullets)
                {
                    bullet.rebound += 1;
                }
                if (PU_ClusterBullets)
                {
                    // Cluster bullets get a uniform scale of 3 and 4 clusters.
                    bulletScale = 3;
                    bullet.clusters = 4;
                }
                if (PU_SniperBullets)
                {
                    bullet.bulletSpeed *= 3f;
                }

                if (bulletScale > 1)
                {
                    bullet.transform.localScale = new Vector3(bulletScale, bulletScale, bulletScale);
                }

                // The clone stays in the scene as the new template, so it is switched off here.
                bullet.gameObject.SetActive(false);

                tankTower.bulletPrefab = bulletObj;
            }

            Moving moving = GetComponent<Moving>();
            if (moving)
            {
                // SetMaxSpeed multiplies the stat by 100, so a speed stat of 2 becomes maxSpeed
                // 200.
                moving.SetMaxSpeed(host.tankData.currentStats.speed);
                if (PU_Speed)
                {
                    moving.maxSpeed *= 1.3f;
                }
            }

            // Raised after all components are configured, so listeners see the final values.
            if (OnPowerUpsReady != null)
            {
                OnPowerUpsReady();
            }
        }


        public delegate void PowerUpsReady();
    }
}
