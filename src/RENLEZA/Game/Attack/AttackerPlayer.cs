/*
 * Player shooter. In Start it hooks PlayerControls shot input, it turns the tower every frame, and
 * it gates shots on both shotDelay and an overheat cooldown. Each shot adds cooldownInc to
 * cooldownTimer, which drains by scaled time. Once the timer passes cooldownTime, firing locks
 * until the timer drains back to zero. The input handler is removed in OnDestroy.
 */
using UnityEngine;

namespace RENLEZA.Game.Attack
{
    public class AttackerPlayer : Attacker
    {
        public float cooldownTime;
        public float cooldownInc;
        private float cooldownTimer;

        private bool cooldown;

        protected override void Awake()
        {
            base.Awake();
        }


        protected override void Start()
        {
            base.Start();

            SetPlayerControls();
        }


        protected override void Update()
        {
            base.Update();

            tankTower.UpdateTowerRotation();

            if (shotTimer < shotDelay)
                shotTimer += ds.dTime;

            // The lock is lifted only when the timer reaches zero, not when it falls back below
            // cooldownTime.
            if (cooldownTimer > 0)
                cooldownTimer -= ds.dTime;
            else if (cooldownTimer <= 0)
                cooldown = false;
        }


        private void SetPlayerControls()
        {
            PlayerControls.Instance.OnPlayerShot += PlayerControls_OnPlayerShot;
        }

        private void PlayerControls_OnPlayerShot(Vector3 shotPos)
        {
            Shoot(shotPos);
        }

        private void Shoot(Vector3 shotDirection)
        {
            if (!cooldown && shotTimer >= shotDelay)
            {
                Shot(shotDirection);

                shotTimer = 0;
                cooldownTimer += cooldownInc;
            }
            // This is checked after the shot. For example, with cooldownInc 1 and cooldownTime
            // 2.5, the third quick shot still fires, then the timer reaches 3 and the lock is set.
            if (cooldownTimer > cooldownTime)
            {
                cooldown = true;
            }
        }

        void OnDestroy()
        {
            if (PlayerControls.Instance)
            {
                PlayerControls.Instance.OnPlayerShot -= PlayerControls_OnPlayerShot;
            }
        }
    }
}
