/*
 * Marks an object as an attackable target with a Team and a TargetType, and relays its Destroyable
 * lifecycle to TargetManager. A born event registers it with the manager and then raises
 * OnTargetReady. A dead event reports it with the killer ID. The constants pair each team's tank
 * and bullet layers with fixed names and indices.
 */
using RENLEZA.Game.Destroy;
using UnityEngine;

namespace RENLEZA.Game.Attack.Targets
{
    [RequireComponent(typeof(Destroyable))]
    [DisallowMultipleComponent]
    public class Target : MonoBehaviour
    {
        public delegate void targetReady();

        public event targetReady OnTargetReady;


        public const string T1TanksLayerName = "Com1_Tanks";
        public const string T2TanksLayerName = "Com2_Tanks";
        public const string T1BulletsLayerName = "Com1_Bullets";
        public const string T2BulletsLayerName = "Com2_Bullets";

        public const int T1TanksLayer = 8;
        public const int T1BulletsLayer = 9;
        public const int T2TanksLayer = 10;
        public const int T2BulletsLayer = 11;

        public Team team;
        public TargetType Type;

        void Awake()
        {
            Init();
        }

        /// <summary>
        /// Init is public and also runs from Awake. Each call subscribes again, so after a second
        /// call every born or dead event is reported twice.
        /// </summary>
        public void Init()
        {
            var destroyable = GetComponent<Destroyable>();

            if (destroyable)
            {
                destroyable.OnBorn += Destroyable_OnBorn;
                destroyable.OnDead += Destroyable_OnDead;
            }
        }

        public void Destroyable_OnBorn()
        {
            if (TargetManager.instance)
            {
                TargetManager.instance.RegisterBorn(this);
            }

            // Listeners run after the manager broadcast, so enemy providers already hold this
            // target by the time OnTargetReady fires.
            if (OnTargetReady != null)
            {
                OnTargetReady.Invoke();
            }
        }

        public void Destroyable_OnDead(int killer)
        {
            if (TargetManager.instance != null)
            {
                TargetManager.instance.RegisterDead(this, killer);
            }
        }
    }
}
