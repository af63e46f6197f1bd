/*
 * Keeps at most one spawned tank, destroying the previous one before placing the new prefab at
 * tankPosition.
 */
using UnityEngine;

namespace RENLEZA.Shop {
	public class TankSpawner : MonoBehaviour {
		public Transform tankPosition;
		
		private GameObject spawnedTank;
		
		public void Spawn(GameObject tank) {
			if(spawnedTank != null)
				Destroy(spawnedTank);
			
			spawnedTank = Instantiate(tank, tankPosition.position, tankPosition.rotation) as GameObject;
		}
	}
}
