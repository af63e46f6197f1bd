using UnityEngine;

namespace RENLEZA.UI.Nodes
{
    /// <summary>
    /// Base of the node events; the committed states of the MenuNode on this object call On_*.
    /// </summary>
    public class NodeEvents : MonoBehaviour
    {
        protected virtual void Awake()
        {
            MenuNode node = GetComponent<MenuNode>();
            node.OnCurrent_A += On_Active;
            node.OnCurrent_CA += On_ChildActive;
            node.OnCurrent_I += On_Inactive;
        }

        protected virtual void On_Active()
        {
        }

        protected virtual void On_ChildActive()
        {
        }

        protected virtual void On_Inactive()
        {
        }
    }
}
