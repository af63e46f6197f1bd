/*
 * Keeps a single Player component reachable through a lazily resolved static accessor and answers
 * power-up queries for the selected tank. Each PU_ property first reads the flag from the
 * NetPlayerPowerUps component on the current tank's team-1 prefab, and reads the stored
 * PlayerPrefsPlus flag only when that is false. SetSelectedTankType fills currentTankData from
 * TankDataManager, so until it runs only the stored flags count. RemovePU clears stored flags for
 * power-ups the selected prefab does not grant itself.
 */
using UnityEngine;

using RENLEZA.Game;

namespace RENLEZA
{
	public class Player : MonoBehaviour 
	{
		private static Player _instance;
		/// <summary>
		/// Returns the cached Player; if there is none, it searches the scene, and if that also
		/// finds none it builds a new "Player" GameObject with this component attached.
		/// </summary>
		public static Player instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = FindObjectOfType<Player>();
					if (_instance == null)
					{
						GameObject go = new GameObject("Player");
		   				_instance = go.AddComponent<Player>();
					}
				}
				return _instance;
			}
		}

		/// <summary>
		/// Null until SetSelectedTankType runs; every PU_ getter and RemovePU checks it and its
		/// prefab before use.
		/// </summary>
		private TankData currentTankData;
		public string currentVersion;
			
		public TankType selectedTankType{ get; private set; }

		/// <summary>
		/// Read from storage on every access rather than cached.
		/// </summary>
		public static bool remove_ads{get{return PlayerPrefsPlus.GetBool("remove_ads");}}

		/// <summary>
		/// Prefab flag and stored flag are combined as an OR: prefab false and stored true gives
		/// true, and prefab true gives true without touching storage.
		/// </summary>
		public bool PU_Health
		{
			get
			{
				bool value = false;
				if(currentTankData != null && currentTankData.tankPrefabTeam1 != null)
				{
					// The component is used without a null check, so the team-1 prefab is expected
					// to carry NetPlayerPowerUps.
					value = currentTankData.tankPrefabTeam1.GetComponent<NetPlayerPowerUps>().PU_Health;
				}

				if(!value)
				{
					value = PlayerPrefsPlus.GetBool("PU_Health");
				}
				return value;
			}
		}

		public bool PU_Speed
		{
			get
			{
				bool value = false;
				if(currentTankData != null && currentTankData.tankPrefabTeam1 != null)
				{
					value = currentTankData.tankPrefabTeam1.GetComponent<NetPlayerPowerUps>().PU_Speed;
				}

				if(!value)
				{
					value = PlayerPrefsPlus.GetBool("PU_Speed");
				}
				return value;
			}
		}

		public bool PU_Fire
		{
			get
			{
				bool value = false;
				if(currentTankData != null && currentTankData.tankPrefabTeam1 != null)
				{
					value = currentTankData.tankPrefabTeam1.GetComponent<NetPlayerPowerUps>().PU_Fire;
				}

				if(!value)
				{
					value = PlayerPrefsPlus.GetBool("PU_Fire");
				}
				return value;
			}
		}

		public bool PU_Reflection
		{
			get
			{
				bool value = false;
				if(currentTankData != null && currentTankData.tankPrefabTeam1 != null)
				{
					value = currentTankData.tankPrefabTeam1.GetComponent<NetPlayerPowerUps>().PU_Reflection;
				}

				if(!value)
				{
					value = PlayerPrefsPlus.GetBool("PU_Reflection");
				}
				return value;
			}
		}

		/// <summary>
		/// Same prefab-then-storage lookup as PU_Health.
		/// </summary>
		public bool PU_BouncyBullets
		{
			get
			{
				bool value = false;
				if(currentTankData != null && currentTankData.tankPrefabTeam1 != null)
				{
					value = currentTankData.tankPrefabTeam1.GetComponent<NetPlayerPowerUps>().PU_BouncyBullets;
				}

				if(!value)
				{
					value = PlayerPrefsPlus.GetBool("PU_BouncyBullets");
				}
				return value;
			}
		}

		public bool PU_HeavyBullets
		{
			get
			{
				bool value = false;
				if(currentTankData != null && currentTankData.tankPrefabTeam1 != null)
				{
					value = currentTankData.tankPrefabTeam1.GetComponent<NetPlayerPowerUps>().PU_HeavyBullets;
				}

				if(!value)
				{
					value = PlayerPrefsPlus.GetBool("PU_HeavyBullets");
				}
				return value;
			}
		}

		public bool PU_ClusterBullets
		{
			get
			{
				bool value = false;
				if(currentTankData != null && currentTankData.tankPrefabTeam1 != null)
				{
					value = currentTankData.tankPrefabTeam1.GetComponent<NetPlayerPowerUps>().PU_ClusterBullets;
				}

				if(!value)
				{
					value = PlayerPrefsPlus.GetBool("PU_ClusterBullets");
				}
				return value;
			}
		}

		public bool PU_SniperBullets
		{
			get
			{
				bool value = false;
				if(currentTankData != null && currentTankData.tankPrefabTeam1 != null)
				{
					value = currentTankData.tankPrefabTeam1.GetComponent<NetPlayerPowerUps>().PU_SniperBullets;
				}

				if(!value)
				{
					value = PlayerPrefsPlus.GetBool("PU_SniperBullets");
				}
				return value;
			}
		}

		/// <summary>
		/// Sets the stored flag to false for each power-up the prefab lacks and leaves the others
		/// as stored; with no tank selected it does nothing.
		/// </summary>
		public void RemovePU()
		{
			if(currentTankData != null && currentTankData.tankPrefabTeam1 != null)
			{
				NetPlayerPowerUps netPlayerPowerUps = currentTankData.tankPrefabTeam1.GetComponent<NetPlayerPowerUps>();
				if(!netPlayerPowerUps.PU_Health)
				{
					PlayerPrefsPlus.SetBool("PU_Health", false);
				}
				if(!netPlayerPowerUps.PU_Speed)
				{
					PlayerPrefsPlus.SetBool("PU_Speed", false);
				}
				if(!netPlayerPowerUps.PU_Fire)
				{
					PlayerPrefsPlus.SetBool("PU_Fire", false);
				}
				if(!netPlayerPowerUps.PU_Reflection)
				{
					PlayerPrefsPlus.SetBool("PU_Reflection", false);
				}
				if(!netPlayerPowerUps.PU_BouncyBullets)
				{
					PlayerPrefsPlus.SetBool("PU_BouncyBullets", false);
				}
				if(!netPlayerPowerUps.PU_HeavyBullets)
				{
					PlayerPrefsPlus.SetBool("PU_HeavyBullets", false);
				}
				if(!netPlayerPowerUps.PU_ClusterBullets)
				{
					PlayerPrefsPlus.SetBool("PU_ClusterBullets", false);
				}
				if(!netPlayerPowerUps.PU_SniperBullets)
				{
					PlayerPrefsPlus.SetBool("PU_SniperBullets", false);
				}
			}
		}

		void Awake()
		{
			// The "== this" case lets an instance already claimed by the accessor pass through its
			// own Awake.
			if(_instance == null || _instance == this)
			{
				_instance = this;
				// The first Player to wake records currentVersion under "Version".
				PlayerPrefsPlus.SetString("Version",currentVersion);
			}
			else
			{
				// A later duplicate destroys its whole GameObject, not just this component.
				Destroy(gameObject);
			}
		}

		public void SetSelectedTankType(TankType tankType)
		{
			selectedTankType = tankType;
			// SelectTank must run before selectedTank is read, otherwise currentTankData would
			// hold the previous choice.
			TankDataManager.instance.SelectTank(tankType);
			currentTankData = TankDataManager.instance.selectedTank;
		}
	}
}
