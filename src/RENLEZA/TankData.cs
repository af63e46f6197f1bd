/*
 * Holds one tank type's display data and per-level stats, and stores its level in PlayerPrefs
 * under the type name plus a suffix. Level 0 means locked. It rises to 1 when reqLevel is 0 or the
 * campaign stats for reqLevel are above 0, checked on Awake and on each level-stats change.
 * Listeners get OnTankDataUpdated on Start and after each Upgrade.
 */
using UnityEngine;

namespace RENLEZA {
	public class TankData : MonoBehaviour {
		public delegate void TankDataUpdated();
		
		private const string LEVEL = "_level";
		
		public TankType tankType;
		public string tankName;
		
		public GameObject tankPrefabTeam1;
		public GameObject tankPrefabTeam2;
		public Texture tankIcon;
		
		public int reqLevel;
		public int level {get;private set;}
		
		public TankLevelStats currentStats {
			get {
				// A stored level past the stats array is clamped by Upgrade before indexing.
				if(level >= levelStats.Length)
					Upgrade();
				return levelStats[level];
			}
		}
		
		public TankLevelStats[] levelStats;
		
		/// <summary>
		/// The empty delegate lets the event be raised without a null check.
		/// </summary>
		public event TankDataUpdated OnTankDataUpdated = delegate{};
		
		void Awake() {
			level = PlayerPrefs.GetInt(tankType.ToString() + LEVEL, 0);
			
			if(level == 0) {
				CheckUnlock();
			}
			
			LevelStats.OnLevelStatsUpdated += LevelStats_OnLevelStatsUpdated;
		}
		
		void LevelStats_OnLevelStatsUpdated ()
		{
			if(level == 0) {
				CheckUnlock();
			}
		}
		
		void Start() {
			OnTankDataUpdated();
		}
		
		public void CheckUnlock() {
			if(reqLevel == 0 || LevelStats.GetLevelStats(1,reqLevel, LevelStats.LevelType.Campaign) > 0) {
				Upgrade();
			}
		}
		
		public void Upgrade () {
			// Clamps at the last stats index; e.g. with 4 entries the level goes 0, 1, 2, 3 and
			// then stays 3.
			if(level < levelStats.Length - 1)
				level++;
			else
				level = levelStats.Length - 1;
			
			PlayerPrefsPlus.SetInt(tankType.ToString() + LEVEL, level);
			
			OnTankDataUpdated();
		}
		
		void OnDestroy() {
			LevelStats.OnLevelStatsUpdated -= LevelStats_OnLevelStatsUpdated;
		}
	}
}
