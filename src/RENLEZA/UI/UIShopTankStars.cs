/*
 * Shows one star per level for the tank the TankTypeController points at, and refreshes when the
 * type changes or the tank's data updates.
 */
using UnityEngine;

namespace RENLEZA.UI {
	public class UIShopTankStars : MonoBehaviour {
		public TankTypeController ttc;
		
		private TankData tankData;
		public GameObject[] stars;
		
		void Awake() {
			ttc.OnTankTypeChanged += ttc_OnTankTypeChanged;
			ttc.OnTankDataUpdated += ttc_OnTankDataUpdated;
		}

		void ttc_OnTankDataUpdated ()
		{
			UpdateUI();
		}

		void ttc_OnTankTypeChanged ()
		{
			tankData = ttc.tankData;
			UpdateUI();
		}
		
		void UpdateUI() {
			for (int i = 0; i < stars.Length; i++) {
				// Stars with an index below the level are shown; e.g. level 2 lights stars 0 and
				// 1.
				if(i < tankData.level)
					stars[i].SetActive(true);
				else
					stars[i].SetActive(false);
			}
		}
		
		void OnDestroy() {
			ttc.OnTankTypeChanged -= ttc_OnTankTypeChanged;
			ttc.OnTankDataUpdated -= ttc_OnTankDataUpdated;
		}
	}
}
