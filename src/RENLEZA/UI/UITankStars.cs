/*
 * Shows one star per level of a fixed tank type, and refreshes on enable and whenever that tank's
 * data updates.
 */
using UnityEngine;

namespace RENLEZA.UI {
	public class UITankStars : MonoBehaviour {
		public TankType tankType;
		
		private TankData tankData;
		public GameObject[] stars;
		
		void Awake() {
			tankData = TankDataManager.instance.GetTankData(tankType);
			tankData.OnTankDataUpdated += tankData_OnTankDataUpdated;
		}
		
		void OnEnable() {
			UpdateUI();
		}

		void tankData_OnTankDataUpdated ()
		{
			UpdateUI();
		}
		
		void UpdateUI() {
			for (int i = 0; i < stars.Length; i++) {
				// Level 0 hides every star, and a level at or above the star count shows them all.
				if(i < tankData.level)
					stars[i].SetActive(true);
				else
					stars[i].SetActive(false);
			}
		}
		
		void OnDestroy() {
			tankData.OnTankDataUpdated -= tankData_OnTankDataUpdated;	
		}
	}
}
