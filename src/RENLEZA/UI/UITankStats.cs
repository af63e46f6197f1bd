/*
 * Shows the selected tank's name, upgrade price, locked state and four stat bars, all read through
 * the TankTypeController. A type change or a data update rewrites the labels and widgets at once
 * and sets a dirty flag. Update then moves each bar 0.01 per frame toward its target until all
 * four arrive. Each widget and bar is optional and skipped when unassigned.
 */
using UnityEngine;

namespace RENLEZA.UI {
	public class UITankStats : MonoBehaviour {
		public TankTypeController ttc;
		
		private TankType tankType {get {return ttc.tankType;}}
		private TankData tankData {get {return ttc.tankData;}}
		
		public UIProgressBar hp;
		public UIProgressBar speed;
		public UIProgressBar damage;
		public UIProgressBar fireRate;
		
		public UILabel nameLabel;
		public UILabel priceLabel;
		
		public GameObject statsWidget;
		public GameObject actionButtonWidget;
		public GameObject lockedWidget;
		public UILabel reqLevelLabel;
		
		/// <summary>
		/// Stays set until every assigned bar has reached its target value.
		/// </summary>
		private bool dirty;
		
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
			UpdateUI();
		}
		
		void Update() {
			if(dirty)
				UpdateProgressBars();
		}
		
		void UpdateUI() {
			if(priceLabel)
				priceLabel.text = tankData.currentStats.upgradePrice.ToString();
			
			if(nameLabel)
				nameLabel.text = tankData.tankName;
			
			if(tankData.level == 0) {
				if(statsWidget)
					statsWidget.SetActive(false);
				
				if(actionButtonWidget)
					actionButtonWidget.SetActive(false);
				
				if(lockedWidget)
					lockedWidget.SetActive(true);

				if(reqLevelLabel)
					reqLevelLabel.text = tankData.reqLevel.ToString();
			}
			else {
				if(statsWidget)
					statsWidget.SetActive(true);
				
				if(actionButtonWidget)
					actionButtonWidget.SetActive(true);
				
				if(lockedWidget)
					lockedWidget.SetActive(false);
			}
			
			// A zero upgrade price hides the action button even for an unlocked tank.
			if(tankData.currentStats.upgradePrice == 0) {
				if(actionButtonWidget)
					actionButtonWidget.SetActive(false);
			}
			
			// Animates only when at least one bar is assigned; UpdatePBValue skips the others.
			if(hp || speed || fireRate || damage)
				dirty = true;
		}
		
		void UpdateProgressBars() {
			TankLevelStats stats = tankData.currentStats;
			
			// Stats are scaled by 0.1 into the bar's range; e.g. a health of 7 targets 0.7.
			bool hpIsReached = UpdatePBValue(stats.health * 0.1f,hp);
			bool speedIsReached = UpdatePBValue(stats.speed * 0.1f,speed);
			bool damageIsReached = UpdatePBValue(stats.damage * 0.1f,damage);
			bool fireRateIsReached = UpdatePBValue(stats.fireRate * 0.1f,fireRate);
				
			// Unassigned bars count as reached, so only the assigned ones keep the animation
			// running.
			dirty = !(hpIsReached && speedIsReached && damageIsReached && fireRateIsReached);
		}
		
		bool UpdatePBValue(float targetValue, UIProgressBar pb) {
			if(pb == null)
				return true;
			float max = 0f;
			float min = 0f;
			// Bracketing the current and target values lets the clamp stop the step at the target;
			// e.g. going from 0.695 toward 0.7, the step to 0.705 clamps to 0.7.
			if(pb.value >= targetValue) {
				max = pb.value;
				min = targetValue;
			}
			else {
				max = targetValue;
				min = pb.value;
			}
			
			pb.value = Mathf.Clamp(pb.value + 0.01f * Mathf.Sign(targetValue - pb.value),min,max);
			
			// Exact equality holds once the clamp has landed on the target.
			return pb.value == targetValue;
		}
		
		void OnDestroy() {
			ttc.OnTankTypeChanged -= ttc_OnTankTypeChanged;
			ttc.OnTankDataUpdated -= ttc_OnTankDataUpdated;
		}
	}
}
