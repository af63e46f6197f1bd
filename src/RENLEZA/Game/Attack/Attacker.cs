/*
 * Base shooter. Shot passes an aim point to the TankTower and, when sound is enabled, plays
 * shotClip through the AudioSource on the same object. The tower's OnShot is re-raised with the
 * bullet object so subclasses and other listeners can act on it. Subclasses advance shotTimer
 * against shotDelay in their own Update.
 */
using UnityEngine;

namespace RENLEZA.Game.Attack
{
    public class Attacker : MonoBehaviour
    {
        public delegate void shot(GameObject bullet);

        public event shot OnShot;

        public float shotDelay;
        protected float shotTimer;
        public TankTower tankTower;
        public AudioClip shotClip;

        protected DynamicSettings ds;

        protected virtual void Awake()
        {
            ds = DynamicSettings.instance;
        }

        protected virtual void Start()
        {
            // Subscribes to the tower in Start, so tankTower must be assigned by then.
            tankTower.OnShot += tankTower_OnShot;
        }


        void tankTower_OnShot(GameObject bulletObject)
        {
            if (OnShot != null)
            {
                OnShot.Invoke(bulletObject);
            }
        }

        protected virtual void Update()
        {

        }

        public void Shot(Vector3 shotDirection)
        {
            tankTower.Shot(shotDirection);

            if(MyUserSettings.SoundEnabled)
                GetComponent<AudioSource>().PlayOneShot(shotClip, MyUserSettings.SoundVolume);
        }
    }
}
