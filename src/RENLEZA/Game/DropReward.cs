/*
 * When the Destroyable on the same object raises OnDead, rolls each drop variant independently and
 * spawns every one that passes near the object, handing the variant's Value to the spawned
 * DropController.
 */
using UnityEngine;

using RENLEZA.Game.Destroy;

namespace RENLEZA.Game
{
	public class DropReward : MonoBehaviour
	{
		public int goldReward;

		[System.Serializable]
		public struct DropVariant
		{
			public GameObject Drop;
			public int Value;
			public float Chance;
		}
		public DropVariant[] DropVariants;

		void Awake()
		{
			GetComponent<Destroyable>().OnDead += Destroyable_OnDead;
		}

		void Destroyable_OnDead( int attacker )
		{
			Drop();
		}

		void Drop()
		{
			foreach (var dropVariant in DropVariants) 
			{
				var rnd = Random.Range(0f,101f);
				// The roll is in [0, 101), so Chance 30 passes when the roll is at least 70.
				if(rnd >= (100f - dropVariant.Chance))
				{
					var offset = new Vector3(transform.position.x + Random.Range(-1f, 1f), 0.5f, transform.position.z + Random.Range(-1f, 1f));
					var drop = (GameObject)Instantiate(dropVariant.Drop, offset, dropVariant.Drop.transform.rotation);
					drop.GetComponent<DropController>().value = dropVariant.Value;
				}
			}
		}
	}
}
