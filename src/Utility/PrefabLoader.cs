/*
 * Replaces its placeholder object in Awake with an instance of prefab at the same position,
 * rotation and parent, then destroys the placeholder.
 */
using UnityEngine;

namespace Utility
{
    public class PrefabLoader : MonoBehaviour
    {
        public Object prefab;

        void Awake()
        {
            GameObject spawned = (GameObject)Instantiate(prefab, transform.position, transform.rotation);
            spawned.transform.parent = transform.parent;
            Destroy(gameObject);
        }

    }
}
