/*
 * Drives one tank slot in a centering shop carousel. It shows the locked or the unlocked widget
 * depending on the tank's level. When the carousel centers on this slot, it spawns the shop model
 * and moves the menu to the tank's node. It subscribes to the centering and tank-data events in
 * Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;
using RENLEZA.UI;

namespace RENLEZA.Shop {
	public class TankShopItem : MonoBehaviour {
		public TankType tankType;
		public GameObject shopTankPrefab;
		public TankSpawner tankSpawner;
		public UICenterOnChild centerOnChild;
		
		public GameObject lockedWidget;
		public GameObject unlockedWidget;
		public UILabel requiredLevelLabel;
		public RENLEZA.UI.Nodes.MenuNode tankNode;
		
		private TankData tankData;
		
		public bool centerOnStart;
		
		void Awake() {
			centerOnChild.onCenter += CenterOnChild_OnCenter;
			
			tankData = TankDataManager.instance.GetTankData(tankType);
			tankData.OnTankDataUpdated += tankData_OnTankDataUpdated;
		}
		
		void tankData_OnTankDataUpdated ()
		{
			CheckLocked();
		}
		
		/// <summary>
		/// Stops a respawn while onCenter keeps reporting this same slot; it is cleared when
		/// another slot gets centered.
		/// </summary>
		private bool isCentered = false;
		
		public GameObject[] stars;
		
		void CheckLocked() {
			// Level 0 means locked, and the label then shows the level needed to unlock.
			if(tankData.level == 0) {
				lockedWidget.SetActive(true);
				unlockedWidget.SetActive(false);
				
				requiredLevelLabel.text = tankData.reqLevel.ToString();
			}
			else {
				lockedWidget.SetActive(false);
				unlockedWidget.SetActive(true);
			}
		}
		
		void Start() {
			if(centerOnStart) {
				centerOnChild.CenterOn(transform);
			}
			
			CheckLocked();
		}

		void CenterOnChild_OnCenter (GameObject selectedTank)
		{
			if(selectedTank == gameObject) {
				if(!isCentered) {
					isCentered = true;
					
					tankSpawner.Spawn(shopTankPrefab);
					
					RENLEZA.UI.Menu.instance.MoveTo(tankNode);
				}
			}
			else {
				isCentered = false;
			}
		}
		
		void OnDestroy() {
			centerOnChild.onCenter -= CenterOnChild_OnCenter;
			tankData.OnTankDataUpdated -= tankData_OnTankDataUpdated;
		}
	}
}
