/*
 * On click, spends the current level's upgrade price in gold and upgrades the selected tank only
 * if the spend succeeds.
 */
using UnityEngine;

namespace RENLEZA.UI {
	public class UIUpgradeTankButton : AnimatedButton {
		public TankTypeController ttc;
		
		private TankType tankType {get {return ttc.tankType;}}
		private TankData tankData {get {return ttc.tankData;}}
		
		public override void ActionAfterClick ()
		{
			base.ActionAfterClick ();
			
		if(Gold.Spend(tankData.currentStats.upgradePrice))
		{
			tankData.Upgrade();
		}
		}
	}
}
