/*
 * Weighted random choice among patterns; Chance values are relative weights and need not sum to 1.
 */
using System;
using UnityEngine;

namespace RENLEZA.Game.Move.Patterns
{
    [AddComponentMenu("Movement/PatternOptions")]
    [DisallowMultipleComponent]
    public class MovementPatternOptions : MonoBehaviour
    {
        [Serializable]
        public struct PatternOption
        {
            public MovementPattern Pattern;
            public float Chance;
        }

        public PatternOption[] Options;

        public MovementPattern GetNextPattern(MovingByPatterns requester, MovementPattern currentPattern)
        {
            // An empty Options array throws here rather than returning null.
            if (Options.Length == 0)
                throw new NullReferenceException("Patterns contain no options");

            float sum = 0;
            foreach (PatternOption option in Options)
                sum += option.Chance;

            // random lies in 0..sum and the first option whose running total reaches it wins:
            // weights 1 and 3 with random 2.5 skip the first (1 < 2.5) and pick the second (4 ≥
            // 2.5).
            float random = UnityEngine.Random.value * sum;
            float start = 0;
            foreach (PatternOption option in Options)
            {
                if (start + option.Chance >= random)
                    return option.Pattern;
                start += option.Chance;
            }
            throw new ArgumentOutOfRangeException("Your random doesn't work!");
        }
    }
}
