/*
 * Tracks the tank type being shown and relays that tank's data updates, so UI pieces can subscribe
 * here rather than to each TankData. SetTankType moves the subscription from the old TankData to
 * the new one and then raises OnTankTypeChanged.
 */
using UnityEngine;

namespace RENLEZA.UI {
	public class TankTypeController : MonoBehaviour {
		public delegate void tankTypeChanged();
		
		public delegate void tankDataUpdated();
		
		public TankType tankType {get; private set;}
		
		public TankData tankData {get; private set;}
		
		public event tankTypeChanged OnTankTypeChanged;
		
		public event tankDataUpdated OnTankDataUpdated;
		
		public void SetTankType(TankType newTankType) {
			if(tankData != null) {
				tankData.OnTankDataUpdated -= tankData_OnTankDataUpdated;
			}
			
			tankType = newTankType;
			
			tankData = TankDataManager.instance.GetTankData(tankType);
			tankData.OnTankDataUpdated += tankData_OnTankDataUpdated;
			
			if(OnTankTypeChanged != null)
				OnTankTypeChanged();
		}

		void tankData_OnTankDataUpdated ()
		{
			if(OnTankDataUpdated != null)
				OnTankDataUpdated();
		}
	}
}
