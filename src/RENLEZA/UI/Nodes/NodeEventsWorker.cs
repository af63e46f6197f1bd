/*
 * A node event that reports itself through OnWorkDone as soon as its node becomes active;
 * MoveAfterWorkersDone counts these reports.
 */
namespace RENLEZA.UI.Nodes
{
    public class NodeEventsWorker : NodeEvents
    {
        public delegate void workDone(NodeEventsWorker worker);
        public event workDone OnWorkDone;

        protected override void On_Active()
        {
            base.On_Active();
            if (OnWorkDone != null)
            {
                OnWorkDone(this);
            }
        }
    }
}
