/*
 * Sets the enabled flag of every listed component to the value that NodeEventsToggle passes into
 * ToggleImpl.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes
{
    public class NEToggleComponents : NodeEventsToggle
    {
        public MonoBehaviour[] components;

        protected override void ToggleImpl(bool value)
        {
            for (int i = 0; i < components.Length; i++)
            {
                components[i].enabled = value;
            }
        }
    }
}
