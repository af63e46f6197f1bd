/*
 * Removes its object after lifeTime seconds of DynamicSettings time. Update counts up, then
 * deactivates the object when disable is set, or destroys it otherwise.
 */
using UnityEngine;

namespace Utility
{
    public class AutoDestruct : MonoBehaviour
    {
        float timer;
        public float lifeTime;
        public bool disable;

        RENLEZA.DynamicSettings ds;

        // Use this for initialization
        void Start()
        {
            ds = RENLEZA.DynamicSettings.instance;

        }

        // Update is called once per frame
        void Update()
        {
            if (timer >= lifeTime)
            {
                // Resetting the timer gives a deactivated object that is later reactivated a full
                // new lifetime.
                timer = 0;
                if (disable)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                timer += ds.dTime;
            }
        }
    }
}
