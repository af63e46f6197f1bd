using UnityEngine;

namespace Utility
{
    public class PrefabLoader : MonoBehaviour
    {
        public Object prefab;

        /// <summary>
        /// Swaps this placeholder for a prefab instance with the same position, rotation and
        /// parent.
        /// </summary>
        void Awake()
        {
            GameObject gameObject = (GameObject)Instantiate(this.prefab, base.transform.position, base.transform.rotation);
            gameObject.transform.parent = base.transform.parent;
            Destroy(base.gameObject);
        }

    }
}
