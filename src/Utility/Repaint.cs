/*
 * Swaps one material for another across its hierarchy whenever enabled, in the editor too: each
 * renderer whose shared material is from gets to instead.
 */
using UnityEngine;

namespace Utility
{
    [ExecuteInEditMode()]
    public class Repaint : MonoBehaviour
    {
        public Material from;
        public Material to;

        void OnEnable()
        {
            if(from != null && to != null)
            {
                var ms = GetComponentsInChildren<Renderer>();
                foreach(var m in ms)
                {
                    // Comparing instance ids matches only that exact material asset, not copies of
                    // it.
                    if(m.sharedMaterial.GetInstanceID() == from.GetInstanceID())
                    {
                        m.sharedMaterial = to;
                    }
                }
            }
        }
    }
}
