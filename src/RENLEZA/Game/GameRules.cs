/*
 * Win-condition components: each subclass hooks into the TeamStats of its WorksFor team during
 * Start and calls GameEvents.LaunchGameOver with that team as winner. GetFragsToWin checks the
 * frag count of one target type after every frag change, while KillAllToWin waits for
 * OnAllEnemiesDestroyed.
 */
using RENLEZA.Game.Attack.Targets;
using UnityEngine;

namespace RENLEZA.Game
{
    public abstract class GameRules : MonoBehaviour
    {
        public Team WorksFor = Team.Team1;
        protected abstract void LogicImplementation(Team team);

        protected virtual void Awake()
        {

        }

        protected virtual void Start()
        {
            LogicImplementation(WorksFor);
        }
    }

    public sealed class GetFragsToWin : GameRules
    {
        public Team KillTargetsOfTeam;
        public TargetType KillTargetsOfType = TargetType.Base;
        public int KillAmount = 1;

        protected override void LogicImplementation(Team team)
        {
            var stats = GameEvents.instance.StatsFor(team);
            stats.OnFragsChanged += delegate
            {
                int frags = stats.FragsOfType(KillTargetsOfType);
                // With KillAmount 1, the first counted frag of that type ends the game. Further
                // changes call LaunchGameOver again, and it ignores the repeats.
                if (frags >= KillAmount)
                {
                    GameEvents.instance.LaunchGameOver(team);
                }
            };
        }
    }

    public sealed class KillAllToWin : GameRules
    {
        protected override void LogicImplementation(Team team)
        {
            TeamStats stats = GameEvents.instance.StatsFor(team);
            stats.OnAllEnemiesDestroyed += delegate
            {
                GameEvents.instance.LaunchGameOver(team);
            };
        }
    }
}
