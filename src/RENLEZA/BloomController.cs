using UnityEngine;

namespace RENLEZA
{
    /// <summary>
    /// Camera bloom raised by explosion flashes and faded back to none over fadeTime.
    /// </summary>
    public class BloomController : MonoBehaviour
    {
        private static BloomController _instance;

        public static BloomController instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<BloomController>();
                }
                return _instance;
            }
        }

        public float fadeTime = 1f;
        public float currentBloom;
        private float fadeSpeed;

        public void Play(float bloom)
        {
            // A dimmer flash never lowers a brighter bloom.
            if (bloom > currentBloom)
            {
                currentBloom = bloom;
                fadeSpeed = bloom / fadeTime;
            }
        }

        void Update()
        {
            currentBloom = Mathf.MoveTowards(currentBloom, 0f, fadeSpeed * DynamicSettings.instance.dTime);
        }
    }
}
