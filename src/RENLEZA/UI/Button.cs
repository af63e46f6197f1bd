/*
 * Base class for buttons. In Awake it registers its virtual Action method as a click handler on
 * the UIEventTrigger on this object, or failing that on a child, so subclasses only need to
 * override Action.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENLEZA.UI
{
    public abstract class Button : MonoBehaviour
    {
        public virtual void Action()
        {

        }

        protected virtual void Awake()
        {
            UIEventTrigger trigger = GetComponent<UIEventTrigger>() ?? GetComponentInChildren<UIEventTrigger>();
            EventDelegate e = new EventDelegate(this, "Action");
            if (trigger != null)
            {
                List<EventDelegate> list = trigger.onClick;
                if (!list.Contains(e))
                {
                    list.Add(e);
                }
            }
        }
    }

}
