/*
 * Tracks, for one team, the live enemy Targets grouped by TargetType, and picks what an AI
 * attacker should shoot. Lists are filled and drained from TargetManager's born and dead
 * broadcasts, and targets of the provider's own team are ignored. OnAllEnemiesDestroyed is raised
 * when a death leaves no enemies listed. Selection walks the attacker's TypePriority and returns
 * the first enemy visible along a flat ray, with the current target's handling depending on the
 * attacker's ChangeTarget mode.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENLEZA.Game.Attack.Targets
{
    public class TargetProvider : MonoBehaviour
    {
        public delegate void allTargetsDestoyed();

        public event allTargetsDestoyed OnAllEnemiesDestroyed;

        public Team team;

        /// <summary>
        /// The map is created on first use, so any add, remove or lookup works before anything was
        /// stored.
        /// </summary>
        private Dictionary<TargetType, List<Target>> targetMap
        {
            get
            {
                if (_targetMap == null)
                {
                    _targetMap = new Dictionary<TargetType, List<Target>>();
                }
                return _targetMap;
            }
        }

        private Dictionary<TargetType, List<Target>> _targetMap;


        void Awake()
        {
            // This needs a TargetManager in the scene. Only births broadcast after this
            // subscription are tracked.
            TargetManager.instance.OnBornRegistered += TargetManager_OnBornRegistered;
            TargetManager.instance.OnDeadRegistered += TargetManager_OnDeadRegistered;
        }

        void TargetManager_OnDeadRegistered(Target target, int killer)
        {
            if (target.team != team)
                RemoveTarget(target);
        }

        void TargetManager_OnBornRegistered(Target target)
        {
            if (target.team != team)
                AddTarget(target);
        }

        void AddTarget(Target target)
        {
            // Nothing stops duplicates: a target born twice is listed twice, and each death
            // removes only one entry.
            if (!targetMap.ContainsKey(target.Type))
                targetMap.Add(target.Type, new List<Target>());

            targetMap[target.Type].Add(target);
        }

        void RemoveTarget(Target target)
        {
            if (targetMap.ContainsKey(target.Type))
                if (targetMap[target.Type].Contains(target))
                    targetMap[target.Type].Remove(target);

            // This check runs on every enemy death, even one that was not listed. So once the map
            // is empty, each further enemy death raises the event again.
            if (GetTargetsCount() <= 0)
                if (OnAllEnemiesDestroyed != null)
                    OnAllEnemiesDestroyed.Invoke();
        }

        /// <summary>
        /// For example, with TypePriority {Tank, Base} and a current Base target under
        /// ChangeToBetter, the Tank list is searched first and a visible tank replaces the base.
        /// The current target is kept only when the loop reaches the Base type and it is still
        /// visible. In StickToCurrentTarget mode an unseen current target falls through to this
        /// same priority search. Returns null when no listed enemy is visible.
        /// </summary>
        public Target GetTarget(AttackerAI attacker, Target currentTarget)
        {
            // StickToCurrentTarget keeps the current target while it stays visible.
            if (currentTarget != null && attacker.ChangeTarget == ChangeTarget.StickToCurrentTarget)
            {
                if (TargetIsVisible(attacker.transform, currentTarget.transform))
                    return currentTarget;
            }

            foreach (var type in attacker.TypePriority)
            {
                if (currentTarget != null && type == currentTarget.Type && attacker.ChangeTarget == ChangeTarget.ChangeToBetter)
                {
                    if (TargetIsVisible(attacker.transform, currentTarget.transform))
                        return currentTarget;
                }

                // Used when the current target is not kept for this type. It falls back to the
                // first visible enemy of that type.
                var target = GetTarget(attacker, type);

                if (target != null)
                {
                    return target;
                }
            }

            return null;
        }

        public Target GetTarget(AttackerAI attacker, TargetType targetType)
        {
            if (!targetMap.ContainsKey(targetType))
                return null;

            var targets = targetMap[targetType];

            // Targets are tried in the order they were born, not by distance, and the first
            // visible one is returned.
            foreach (var target in targets)
            {
                if (TargetIsVisible(attacker.transform, target.transform))
                    return target;
            }

            return null;
        }

        int GetTargetsCount()
        {
            var count = 0;
            foreach (var list in targetMap.Values)
            {
                count += list.Count;
            }

            return count;
        }

        /// <summary>
        /// Casts an unlimited horizontal ray from the attacker's X/Z at world height 0.2 toward the
        /// target. The target counts as visible only if the first collider hit belongs to a
        /// hierarchy whose root is the target's own Transform. A target parented under another
        /// object never passes this test.
        /// </summary>
        bool TargetIsVisible(Transform from, Transform to)
        {
            const float height = 0.2f;

            var start = from.position;
            var direction = to.position - start;

            start.y = height;
            direction.y = 0;

            RaycastHit hit;

            bool isVisible = Physics.Raycast(start, direction, out hit) && hit.transform.root == to;
            return isVisible;
        }
    }
}
