/*
 * Holds the one active menu node and moves between nodes: MoveTo deactivates the current node,
 * then activates the next. Each frame it watches Escape. A first press moves to the current node's
 * back node, and a second press within about 0.3 seconds moves to exitNode. The first Menu to wake
 * becomes the shared instance and opens startNode; any later one destroys its own component.
 */
using UnityEngine;
using RENLEZA.UI.Nodes;

namespace RENLEZA.UI
{
    public class Menu : MonoBehaviour
    {

        public delegate void MenuEvent();

        public event MenuEvent OnBack;
        public event MenuEvent OnDoubleBack;

        private static Menu _instance;

        public static Menu instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<Menu>();
                }
                return _instance;
            }
        }
        public MenuNode startNode;
        public MenuNode currentNode;
        public MenuNode exitNode;

        private float doubleBackTimer;
        /// <summary>
        /// Window in seconds for a second Escape press to count as a double back. It is timed with
        /// unscaled time, so it still runs when Time.timeScale is 0.
        /// </summary>
        private float doubleBackTime = 0.3f;
        private bool singleBack;

        protected virtual void Awake()
        {
            if (_instance == null || _instance == this)
            {
                _instance = this;
                MoveTo(startNode);
            }
            else
            {
                // Removes only this component, not its GameObject.
                Destroy(this);
            }
        }

        protected virtual void Start()
        {

        }

        protected virtual void Update()
        {
            CheckBack();
        }

        public void MoveTo(MenuNode nextNode)
        {

            if (nextNode)
            {
                if (currentNode)
                {
                    currentNode.Deactivate();
                }
                currentNode = nextNode;
                currentNode.Activate();
            }
            else
            {
                Debug.LogError("Next node is null");
            }
        }

        protected virtual void CheckBack()
        {
            // E.g. Escape at t=0 moves back and starts the timer. A second press at t=0.2 also
            // calls DoubleBack, after the back move already done. Once 0.3 s pass, the flag resets
            // and the next press is a single back again.
            if (singleBack)
            {
                if (doubleBackTimer > doubleBackTime)
                {
                    singleBack = false;
                    doubleBackTimer = 0;
                }
                else
                {
                    doubleBackTimer += Time.unscaledDeltaTime;
                }
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!singleBack)
                {
                    singleBack = true;
                    MoveBack();
                }
                else
                {
                    singleBack = false;
                    doubleBackTimer = 0;
                    DoubleBack();
                }
            }
        }

        public virtual void MoveBack()
        {
            // Does nothing, and raises no OnBack, when the node has no back node or its back node
            // is itself.
            if (currentNode.backNode && currentNode != currentNode.backNode)
            {
                MoveTo(currentNode.backNode);
                if (OnBack != null)
                {
                    OnBack();
                }
            }
        }

        protected virtual void DoubleBack()
        {
            MoveTo(exitNode);
            if (OnDoubleBack != null)
            {
                OnDoubleBack();
            }
        }

        /// <summary>
        /// Null-checking helper for raising a MenuEvent; subclasses pass their own event field in.
        /// </summary>
        protected void Execute(MenuEvent menuEvent)
        {
            if (menuEvent != null)
            {
                menuEvent();
            }
        }
    }
}
