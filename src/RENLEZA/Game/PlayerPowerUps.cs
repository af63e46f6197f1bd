/*
 * Copies the chosen power-up flags from PUController in Start and applies them to the tank's
 * Destroyable, AttackerPlayer and Moving components, then raises OnPowerUpsReady. Bullet upgrades
 * are made by instantiating a copy of the tower's bullet prefab, changing it, deactivating it and
 * installing it as the tower's new prefab, so every later shot is cloned from the modified copy.
 * Start is virtual and the two steps are protected, so a subclass can supply flags another way
 * before applying them.
 */
using UnityEngine;
using RENLEZA.Game.Destroy;
using RENLEZA.Game.Attack;
using RENLEZA.Game.Move;

namespace RENLEZA.Game
{
    public class PlayerPowerUps : MonoBehaviour
    {
        public delegate void PowerUpsReady();
        public event PowerUpsReady OnPowerUpsReady;

        public bool PU_BouncyBullets;
        public bool PU_SniperBullets;
        public bool PU_HeavyBullets;
        public bool PU_ClusterBullets;

        public bool PU_Health;
        public bool PU_Speed;
        public bool PU_Fire;
        public bool PU_Reflection;

        protected virtual void Start()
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
            // Power-ups for destroyable component
            var destroyable = GetComponent<Destroyable>();
            if (destroyable)
            {
                if (PU_Health)
                {
                    destroyable.TakeHealingAndBoostMaxHp(3.0f);
                }
                if (PU_Reflection)
                {
                    // Adds 0.5 to the chance that a Bullet bounces off this object instead of
                    // hitting it.
                    destroyable.reflection += 0.5f;
                }
            }

            // Power-ups for attacker component
            var attacker = GetComponent<AttackerPlayer>();
            if (attacker)
            {
                if (PU_Fire)
                {
                    attacker.cooldownTime = 2;
                }
                var tower = attacker.GetComponentInChildren<TankTower>();
                // The spawn position is irrelevant because the copy only serves as a template for
                // later shots.
                var newBullet = (GameObject)Instantiate(tower.bulletPrefab, Vector3.forward, Quaternion.identity);

                var bullet = newBullet.GetComponent<Bullet>();

                // size counts upgrades that enlarge the bullet: base 1, plus 1 for clusters and
                // plus 1 for heavy, so both give a uniform scale of 3.
                int size = 1;

                if (PU_BouncyBullets)
                {
                    bullet.rebound++;
                }

                if (PU_ClusterBullets)
                {
                    size += 1;
                    bullet.clusters = 4;
                }

                if (PU_HeavyBullets)
                {
                    size += 1;
                    // Speed changes multiply, so heavy and sniper together give 0.8 × 3 = 2.4
                    // times the original speed.
                    bullet.bulletSpeed *= 0.8f;
                    bullet.damage = 2;
                }
                if (PU_SniperBullets)
                {
                    bullet.bulletSpeed *= 3;
                }

                if (size > 1)
                {
                    bullet.transform.localScale = new Vector3(size, size, size);
                }

                // Keeping the template inactive stops its own Bullet from starting and flying;
                // TankTower activates each clone it fires.
                bullet.gameObject.SetActive(false);

                tower.bulletPrefab = newBullet;
            }

            // Power-ups for moving component
            var moving = GetComponent<Moving>();
            if (moving)
            {
                if (PU_Speed)
                {
                    // Start runs after Awake, so this multiplies whatever max speed was set during
                    // Awake.
                    moving.maxSpeed *= 1.3f;
                }
            }

            if (OnPowerUpsReady != null)
            {
                OnPowerUpsReady();
            }
        }

    }
}
