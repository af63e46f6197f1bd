/*
 * Spins a pickup around its local up axis and removes it once its lifetime runs out. For the last
 * stretch of that lifetime it blinks by toggling all assigned renderers, and Catch removes it at
 * once.
 */
using UnityEngine;

namespace RENLEZA.Game
{
	public class DropController : MonoBehaviour 
	{
		Transform tform;
		public DropType dropType;
		public float speed;
		public float liveTime;
		public float blinkDuration;
		public int blinkCount;
		float blinkTime;
		float blinkTimer = 0;
		float timer = 0;
		public Renderer[] renderers;
		public int value;

		// Use this for initialization
		void Start ()
		{
			tform = transform;
			// Blinking starts this long before the end: liveTime 10, blinkDuration 0.5 and
			// blinkCount 3 give 10 - 0.5 * 8 = 6 seconds.
			blinkTime = liveTime - blinkDuration * (blinkCount * 2 + 2);
		}
	
		// Update is called once per frame
		void Update ()
		{
			if(timer > blinkTime)
			{
				if(blinkTimer > blinkDuration)
				{
					blinkTimer = 0;
					foreach(var item in renderers)
					{
						item.enabled = !item.enabled;
					}
				} else
				{
					blinkTimer += Time.deltaTime;
				}
			}
            tform.Rotate(Vector3.up, speed * Time.deltaTime, Space.Self);
			if(timer > liveTime)
			{
				Destroy(gameObject);
			} else
			{
				timer += Time.deltaTime;
			}
		}

		public void Catch()
		{
			Destroy(gameObject);
		}

		public enum DropType
		{
			Gold,
			Health
		}
	}
}
