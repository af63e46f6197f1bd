/*
 * Keeps frag counts for one team: it listens to TargetManager for every death, credits a kill to
 * this team when the dead target belongs to the opposite team, and relays the team provider's
 * all-enemies-destroyed event.
 */
using UnityEngine;
using RENLEZA.Game.Attack.Targets;

namespace RENLEZA.Game
{
	public class TeamStats : MonoBehaviour 
	{
	    #region Events
	    public GameEvents.GameEvent OnFragsChanged = null;
	    public GameEvents.GameEvent OnAllEnemiesDestroyed = null;
	    #endregion Events

	    public Team team;
	    
	    public int totalFrags {
	        get {
	            return tankFrags + baseFrags;
	        }
	    }
	    
	    public int tankFrags {
	        get; set;
	    }
	    
	    public int baseFrags {
	        get; set;
	    }
        
        #region Public methods
        
        /// <summary>
        /// AnyTargetType returns the sum of both counters; any other unhandled type returns 0.
        /// </summary>
        public int FragsOfType(TargetType type)
        {
            switch (type)
            {
                case TargetType.AnyTargetType:
                    return totalFrags;
                case TargetType.Base:
                    return baseFrags;
                case TargetType.Tank:
                    return tankFrags;
                default:
                    return 0;
            }
        }
        
        #endregion Public methods

        void Awake () 
		{
            // TargetManager.instance must exist before this Awake, since both the provider and the
            // death event come from it.
            TargetProvider targetProvider = TargetManager.instance.GetProvider(team);
		    
            TargetManager.instance.OnDeadRegistered += OnDeadRegistered;
		    targetProvider.OnAllEnemiesDestroyed += TargetProvider_OnAllEnemiesDestroyed;
		}

	    private void OnDeadRegistered(Target target, int killer) {
	        Team targetTeam = target.team;
	        TargetType targetType = target.Type;
            
	        // The credited team is the opposite of the victim's team.
	        Team killerTeam = GameEvents.Opposite(targetTeam);

	        if (killerTeam == team) {
	            switch (targetType) {
	                case TargetType.Tank:
	                    tankFrags++;
                        break;

                    case TargetType.Base:
                        baseFrags++;
                        break;
	            }
                
                // OnFragsChanged is raised for every kill credited to this team, even when the
                // target type is neither Tank nor Base and no counter changed.
                if (OnFragsChanged != null) {
                    OnFragsChanged();
                }
            }
	    }

	    void TargetProvider_OnAllEnemiesDestroyed() {
            if (OnAllEnemiesDestroyed != null) {
                OnAllEnemiesDestroyed();
            }
	    }
	}
}
