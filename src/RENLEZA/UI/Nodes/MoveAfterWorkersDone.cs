/*
 * Waits for its workers to report done, then moves the menu to nextNode. With no workers, it moves
 * as soon as its node becomes active.
 */
using UnityEngine;

namespace RENLEZA.UI.Nodes
{
    public class MoveAfterWorkersDone : NodeEvents
    {
        public MenuNode nextNode;
        public NodeEventsWorker[] workers;
        private int worksDone;

        protected override void Awake()
        {
            base.Awake();
            if (workers.Length == 0)
            {
                // An empty inspector list falls back to the NodeEventsWorker components on this
                // object.
                workers = GetComponents<NodeEventsWorker>();
            }
            foreach (NodeEventsWorker w in workers)
            {
                w.OnWorkDone += worker_OnWorkDone;
            }
        }

        protected override void On_Active()
        {
            base.On_Active();
            if (workers.Length == 0)
            {
                Menu.instance.MoveTo(nextNode);
            }
        }

        void worker_OnWorkDone(NodeEventsWorker worker)
        {
            // Counts reports, not distinct workers, and resets to zero after each move so the node
            // can run again; e.g. with 2 workers, the second report triggers the move.
            worksDone++;
            if (worksDone >= workers.Length)
            {
                worksDone = 0;
                Menu.instance.MoveTo(nextNode);
            }
        }
    }
}
