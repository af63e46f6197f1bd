/*
 * Pattern with one fixed destination: it offers that point while the requester is at least about
 * 0.32 units from it, and can pass its own options to the requester.
 */
using UnityEngine;

namespace RENLEZA.Game.Move.Patterns
{
    public class MPToCheckpoint : MovementPattern
    {
        public Vector3 ThisDestination;
        Vector3 position;

        public void Awake()
        {
            // Height is forced to 0.5 whatever the inspector holds.
            this.ThisDestination.y = 0.5f;
            Debug.Log(this + " made a waypoint " + this.ThisDestination);
        }

        [ExecuteInEditMode]
        public override bool CanProvideDestination(MovingByPatterns requester)
        {
            return MovementPattern.IsFarEnough(this.ThisDestination, requester.moving.transform.position);
        }

        public override Vector3 GetNextDestination(MovingByPatterns requester)
        {
            return this.ThisDestination;
        }

        public override void BeforeChangePattern(MovingByPatterns requester)
        {
            if (this.PatternOptions != null)
                requester.SetOptions(this.PatternOptions);
        }
    }
}
