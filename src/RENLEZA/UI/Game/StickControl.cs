/*
 * Connects a UIEventTrigger on this object or a child to a DynamicStick. Awake adds delegates that
 * call Pressed and Released by name, and these set the stick's pressed state.
 */
using UnityEngine;

namespace RENLEZA.UI.Game
{
    public class StickControl : MonoBehaviour
    {
        public DynamicStick ds;

        void Pressed()
        {
            ds.SetPressed(true);
        }

        void Released()
        {
            ds.SetPressed(false);
        }

        protected virtual void Awake()
        {
            // A trigger on the object itself takes priority; otherwise the first one found among
            // the children is used.
            var trigger = GetComponent<UIEventTrigger>() ?? GetComponentInChildren<UIEventTrigger>();


            EventDelegate downEvent = new EventDelegate(this, "Pressed") { };
            EventDelegate upEvent = new EventDelegate(this, "Released") { };

            if (trigger != null)
            {
                // An equal delegate already in the list is not added again, so one press cannot
                // call Pressed twice.
                if (!trigger.onPress.Contains(downEvent))
                {
                    trigger.onPress.Add(downEvent);
                }

                if (!trigger.onRelease.Contains(upEvent))
                {
                    trigger.onRelease.Add(upEvent);
                }
            }
        }
    }
}
