using UnityEngine;

namespace RENLEZA
{
    /// <summary>
    /// Level scene singleton with the frame and physics step times the movers and timers count
    /// with.
    /// </summary>
    public class DynamicSettings : MonoBehaviour
    {
        private static DynamicSettings _instance;

        public static DynamicSettings instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<DynamicSettings>();
                }
                return _instance;
            }
        }

        public bool DynamicLightEnabled = true;

        public float dTime { get { return Time.deltaTime; } }

        public float fdTime { get { return Time.fixedDeltaTime; } }
    }
}
