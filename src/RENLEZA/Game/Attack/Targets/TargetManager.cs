/*
 * Scene hub for target lifecycle. Targets report births and deaths here, and each report is
 * rebroadcast to every subscriber; TargetProviders filter those reports by team. GetProvider hands
 * AI attackers the provider for their own team. Extra managers remove their own component in
 * Awake.
 */
using System;
using UnityEngine;

namespace RENLEZA.Game.Attack.Targets
{
    public class TargetManager : MonoBehaviour
    {
        public delegate void bornRegistered(Target target);

        public delegate void deadRegistered(Target target, int killer);

        public event bornRegistered OnBornRegistered;
        public event deadRegistered OnDeadRegistered;

        private static TargetManager _instance;

        public static TargetManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<TargetManager>();
                }
                return _instance;
            }
        }

        public TargetProvider[] targetProviders;

        public TargetProvider GetProvider(Team team)
        {
            TargetProvider provider = null;

            // This is a linear search, and the first provider with a matching team wins if several
            // share it.
            for (int i = 0; i < targetProviders.Length; i++)
            {
                if (targetProviders[i].team == team)
                {
                    provider = targetProviders[i];
                    break;
                }
            }

            if (provider == null)
            {
                // An unmatched team throws instead of returning null, so the exception comes out
                // of AttackerAI.Start for that attacker.
                throw new ArgumentException("No TargetProvider found for team: " + team);
            }
            return provider;
        }

        public void RegisterBorn(Target target)
        {
            if (OnBornRegistered != null)
            {
                OnBornRegistered.Invoke(target);
            }
        }

        public void RegisterDead(Target target, int killer)
        {
            if (OnDeadRegistered != null)
            {
                OnDeadRegistered.Invoke(target, killer);
            }
        }

        public void Awake()
        {
            // The getter may already have found a manager by scene search. Whichever manager it
            // returned survives, and any other one destroys only this component, leaving its
            // GameObject in place.
            if (instance == null)
                _instance = this;

            if (instance != this)
                Destroy(this);
        }
    }
}
