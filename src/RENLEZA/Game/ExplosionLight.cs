/*
 * Plays an explosion flash: Light() sends a bloom pulse and, if DynamicSettings allows dynamic
 * lights, enables the cached Light and starts a ramp; Update raises intensity until it passes
 * intensityMax, then lowers it while above zero.
 */
namespace RENLEZA.Game
{
    using UnityEngine;

    public class ExplosionLight : MonoBehaviour
    {
        public float bloom;
        public float intensityMax;
        public float timeMult;

        private Light expLight;
        public bool lightOnAwake;
        private bool increase;

        private DynamicSettings _ds;
        private DynamicSettings ds {
            get {
                if (_ds == null) {
                    _ds = DynamicSettings.instance;
                }
                return _ds;
            }
        }

        // Use this for initialization
        void Start()
        {
            expLight = GetComponent<Light>();

            if (lightOnAwake) {
                Light();
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (increase)
            {
                // The ramp rate is dTime times timeMult per frame, so a dTime of 0.02 and a
                // timeMult of 5 add 0.1.
                expLight.intensity += ds.dTime * timeMult;

                // The peak can overshoot intensityMax by up to one step, because the check comes
                // after the add.
                if (expLight.intensity > intensityMax) {
                    increase = false;
                }
            }
            else
            {
                if (expLight.intensity > 0f) {
                    expLight.intensity -= ds.dTime * timeMult;
                }
            }       
        }

        public void Light()
        {
            // Send Bloom
            BloomController.instance.Play(bloom);

            if (ds.DynamicLightEnabled) {
                if (!expLight.enabled) {
                    expLight.enabled = true;
                }                
                increase = true;
            } else {
                // With dynamic lights off the light stays disabled, and increase keeps its current
                // value.
                expLight.enabled = false;
            }
        }
    }
}
