/*
 * Looks up TankData components by tank type and remembers a selected tank; the scene instance is
 * found lazily.
 */
using UnityEngine;

namespace RENLEZA {
	public class TankDataManager : MonoBehaviour {
		private static TankDataManager _instance;
		public static TankDataManager instance {
			get {
				// Searched again on each access while no instance exists in the scene.
				if(_instance == null)
					_instance = FindObjectOfType<TankDataManager>();
				return _instance;
			}
		}
		
		public TankData[] tanksData;
		
		private TankData _selectedTank;
		public TankData selectedTank {
			get {
				// Falls back to the first entry's type when nothing has been selected.
				if(_selectedTank == null)
					SelectTank(tanksData[0].tankType);
				return _selectedTank;
			}
		}
		
		/// <summary>
		/// With no matching type, the previous selection stays.
		/// </summary>
		public void SelectTank(TankType tankType) {
			for (int i = 0; i < tanksData.Length; i++) {
				if(tanksData[i].tankType == tankType) {
					_selectedTank = tanksData[i];
					break;
				}
			}
		}
		
		public TankData GetTankData(TankType tankType) {
			// Stays null when no entry matches the type.
			TankData tankData = null;
			for (int i = 0; i < tanksData.Length; i++) {
				if(tanksData[i].tankType == tankType) {
					tankData = tanksData[i];
					break;
				}
			}
			return tankData;
		}
	}
}
