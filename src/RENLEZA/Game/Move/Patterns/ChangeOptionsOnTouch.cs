/*
 * Trigger zone that hands its MovementPatternOptions to any unit entering it whose root object
 * carries MovingByPatterns, then makes that unit choose a new pattern and waypoint at once.
 */
using RENLEZA.Game.Move.Patterns;
using UnityEngine;

namespace RENLEZA.Game.Move.Patterns
{
    [RequireComponent(typeof(Collider))]
    [RequireComponent(typeof(MovementPatternOptions))]
    public class ChangeOptionsOnTouch : MonoBehaviour
    {
        public MovementPatternOptions Options;

        [ExecuteInEditMode]
        private void OnValidate()
        {
            if (Options == null)
                Options = GetComponent<MovementPatternOptions>();

        }

        private void OnTriggerEnter(Collider other)
        {
            // Looks on the root of the entering collider's hierarchy, so colliders on child
            // objects still reach the unit.
            MovingByPatterns mpatterns = other.transform.root.GetComponent<MovingByPatterns>();
            if (mpatterns != null)
            {
                mpatterns.SetOptions(Options);
                mpatterns.RequestChangeWaypoint();
            }
        }
    }
}
