/*
 * AI shooter. Each frame shotTimer grows by scaled time until it reaches shotDelay, and then
 * AttemptShot fires. AttemptShot asks the team's TargetProvider for a visible enemy and fires at
 * it with random X/Z spread. The provider is resolved once in Start from the Team on the attached
 * Target. With no TargetManager it stays null, and only a target assigned in the inspector can be
 * shot at.
 */
using RENLEZA.Game.Attack.Targets;
using UnityEngine;

namespace RENLEZA.Game.Attack
{
    [RequireComponent(typeof(Target))]
    public class AttackerAI : Attacker
    {
        public Target target;
        public float shotSpread;
        public ChangeTarget ChangeTarget;

        private TargetProvider targetProvider;

        public TargetType[] TypePriority = new TargetType[2] {TargetType.Tank, TargetType.Base};

        protected override void Start()
        {
            base.Start();

            var team = GetComponent<Target>().team;

            if (TargetManager.instance)
            {
                targetProvider = TargetManager.instance.GetProvider(team);
            }
        }


        protected override void Update()
        {
            base.Update();

            if (shotTimer < shotDelay)
                shotTimer += ds.dTime;
            else
            {
                AttemptShot();
                shotTimer = 0;
            }
        }

        private void AttemptShot()
        {
            if (shotTimer < shotDelay) return;

            // chance is drawn from 0 to 1, so about nine attempts in ten go on to look for a
            // target.
            var chance = Random.Range(0.0f, 1.0f);
            if (chance > 0.1f)
            {
                if (targetProvider)
                {
                    target = targetProvider.GetTarget(this, target);
                }

                if(target)
                {
                    // Each axis offset is random in [-1, 1] scaled by shotSpread before it is
                    // added to the target position. For example, with shotSpread 2 the aim point
                    // lands up to 2 units off on X and on Z.
                    Shot(target.transform.position + new Vector3(Random.Range(-1f, 1f), 0f, Random.Range(-1f, 1f)) * shotSpread);
                }
                else if(chance>0.7f)
                {
                    Shot(transform.position + new Vector3(Random.Range(-1f, 1f), 0f, Random.Range(-1f, 1f)) * shotSpread);
                }
            }
            else
            {
                shotTimer -= 1;
            }
        }
    }
}
