/*
 * Networked player shooter. It applies the same shotDelay and overheat gating as AttackerPlayer
 * and also writes the owner's battle ID into every bullet it fires. Start resolves the PlayerHost
 * on the same object, hooks PlayerControls input if an instance exists, and subscribes to its own
 * OnShot. The chain then runs tower shot, then the base re-raise, then this handler, which stamps
 * the bullet after the tower has produced it.
 */
using UnityEngine;
using RENLEZA.Game;

namespace RENLEZA.Game.Attack
{
        public class NetAttackerPlayer : Attacker
        {
                public float cooldownTime;
                public float cooldownInc;
                private float cooldownTimer;

                private bool cooldown;

                private PlayerHost host;

                protected override void Start()
                {
                        base.Start();

                        // NetAttackerPlayer_OnShot reads host.battleID.id without checking it, so
                        // a PlayerHost must be on this object. Every bullet object must also carry
                        // a Bullet component.
                        host = GetComponent<PlayerHost>();

                        SetPlayerControls();
                        // base.Start has already subscribed to the tower, so this handler runs
                        // inside the same shot call that created the bullet.
                        OnShot += NetAttackerPlayer_OnShot;
                }

                void NetAttackerPlayer_OnShot(GameObject bulletObject)
                {
                        var bullet = bulletObject.GetComponent<Bullet>();
                        bullet.ownerID = host.battleID.id;
                }


                protected override void Update()
                {
                        base.Update();

                        if (shotTimer < shotDelay)
                                shotTimer += ds.dTime;

                        // The cooldown lock clears only once cooldownTimer has drained to zero or
                        // below.
                        if (cooldownTimer > 0)
                                cooldownTimer -= ds.dTime;
                        else
                                cooldown = false;

                        // The tower is turned after the timers, on every frame whether or not a
                        // shot is allowed.
                        tankTower.UpdateTowerRotation();
                }


                private void SetPlayerControls()
                {
                        if (PlayerControls.Instance)
                        {
                                PlayerControls.Instance.OnPlayerShot += PlayerControls_OnPlayerShot;
                        }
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
                        // This is evaluated after a possible shot. For example, with cooldownInc 1
                        // and cooldownTime 2.5, the third rapid shot is fired and then locks
                        // further shots.
                        if (cooldownTimer > cooldownTime)
                        {
                                cooldown = true;
                        }
                }

                void OnDestroy()
                {
                        // Unsubscribes only if PlayerControls still exists; otherwise there is
                        // nothing to detach from.
                        if (PlayerControls.Instance)
                        {
                                PlayerControls.Instance.OnPlayerShot -= PlayerControls_OnPlayerShot;
                        }
                }
        }
}
