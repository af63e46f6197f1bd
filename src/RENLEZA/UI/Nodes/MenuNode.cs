/*
 * A node in the menu tree whose state changes in two steps. Setting state stores nextState, raises
 * the matching OnNext event at once and enables the component. The next LateUpdate commits the
 * change to currentState, raises the matching OnCurrent event and disables the component again.
 * Parents listen to their childNodes' OnNext events: a child going Active or ChildActive marks the
 * parent ChildActive, and a child going Inactive marks it Inactive, which can cascade up the tree.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes
{
    public class MenuNode : MonoBehaviour
    {
        public delegate void OnNewState();
        public delegate void StateChange(NodeState from, NodeState to);

        public NodeState currentState;
        public NodeState nextState;
        public MenuNode backNode;
        public MenuNode[] childNodes;

        protected virtual void Awake()
        {
            foreach (MenuNode node in childNodes)
            {
                // Each child's next-state events drive this node's own state through the OnChild
                // handlers.
                node.OnNext_A += OnChildNext_A;
                node.OnNext_CA += OnChildNext_CA;
                node.OnNext_I += OnChildNext_I;
            }
        }

        protected virtual void Start()
        {

        }

        protected void LateUpdate()
        {
            // If state is set back to its current value before LateUpdate, no OnCurrent event
            // fires, though the OnNext event already did.
            if (currentState != nextState)
            {
                // Several sets in one frame collapse into the last one; e.g. Active then Inactive
                // commits only Inactive.
                NodeState last = nextState;
                NodeState oldState = currentState;
                currentState = nextState;
                switch (last)
                {
                    case NodeState.Active:
                        {
                            Execute(OnCurrent_A);
                            break;
                        }
                    case NodeState.ChildActive:
                        {
                            Execute(OnCurrent_CA);
                            break;
                        }
                    case NodeState.Inactive:
                        {
                            Execute(OnCurrent_I);
                            break;
                        }
                }
            }
            // Kept disabled between changes, so LateUpdate only runs while a change is pending.
            enabled = false;
        }

        private void Execute(OnNewState onNewState)
        {
            if (onNewState != null)
            {
                onNewState();
            }
        }

        public NodeState state
        {
            get
            {
                return currentState;
            }
            set
            {
                nextState = value;
                // Re-enabling the component schedules LateUpdate to commit the change.
                enabled = true;
                switch (value)
                {
                    case NodeState.Active:
                        {
                            Execute(OnNext_A);
                            break;
                        }
                    case NodeState.ChildActive:
                        {
                            Execute(OnNext_CA);
                            break;
                        }
                    case NodeState.Inactive:
                        {
                            Execute(OnNext_I);
                            break;
                        }
                }
            }
        }

        protected virtual void OnChildNext_A()
        {
            state = NodeState.ChildActive;
        }

        protected virtual void OnChildNext_CA()
        {
            state = NodeState.ChildActive;
        }

        protected virtual void OnChildNext_I()
        {
            // Menu.MoveTo deactivates the old node before activating the new one. So a move
            // between two children of this node sets Inactive, then ChildActive, and LateUpdate
            // commits ChildActive.
            state = NodeState.Inactive;
        }

        public virtual void Activate()
        {
            state = NodeState.Active;
        }

        public virtual void Deactivate()
        {
            state = NodeState.Inactive;
        }

        public event OnNewState OnCurrent_A;
        public event OnNewState OnCurrent_I;
        public event OnNewState OnCurrent_CA;

        public event OnNewState OnNext_A;
        public event OnNewState OnNext_I;
        public event OnNewState OnNext_CA;
    }
}
