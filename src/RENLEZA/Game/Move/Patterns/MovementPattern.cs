/*
 * Base for destination providers used by MovingByPatterns: each pattern says whether it can serve
 * a requester and returns its next target point.
 */
using UnityEngine;

namespace RENLEZA.Game.Move.Patterns
{
    [DisallowMultipleComponent]
    public abstract class MovementPattern : MonoBehaviour
    {
        protected const float minDistance = 0.1f;

        public MovementPatternOptions PatternOptions;

        public abstract bool CanProvideDestination(MovingByPatterns requester);
        public abstract Vector3 GetNextDestination(MovingByPatterns moving);

        [ExecuteInEditMode]
        protected virtual void OnValidate()
        {
            if (PatternOptions == null)
                PatternOptions = GetComponent<MovementPatternOptions>();

        }

        public static bool IsFarEnough(Vector3 from, Vector3 to)
        {
            Vector3 dist = from - to;
            // minDistance is compared with the squared length, so the threshold distance is the
            // square root of 0.1, about 0.32.
            bool farEnough = dist.sqrMagnitude >= minDistance;
            return farEnough;
        }

        public virtual void BeforeChangePattern(MovingByPatterns requester)
        {
        }
    }
}
