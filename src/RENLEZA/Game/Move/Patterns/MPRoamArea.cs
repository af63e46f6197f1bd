/*
 * Pattern that sends a unit to a uniformly random point of the MoveArea rectangle on the same
 * GameObject; it always accepts requests, so it stays current until something else replaces the
 * pattern.
 */
using UnityEngine;

namespace RENLEZA.Game.Move.Patterns
{

    public class MPRoamArea : MovementPattern
    {
        public MoveArea MoveArea;

        //boundaries
        private float minX;
        private float maxX;
        private float minZ;
        private float maxZ;

        [ExecuteInEditMode]
        protected override void OnValidate()
        {
            base.OnValidate();

            if (this.MoveArea == null)
                this.MoveArea = GetComponent<MoveArea>();

        }

        private void Awake()
        {
            // Bounds are cached here; the returned points have y fixed at 0.
            this.MoveArea = GetComponent<MoveArea>();

            minX = MoveArea.minX;
            maxX = MoveArea.maxX;
            minZ = MoveArea.minZ;
            maxZ = MoveArea.maxZ;
        }

        public override bool CanProvideDestination(MovingByPatterns requester)
        {
            return true;
        }

        public override Vector3 GetNextDestination(MovingByPatterns moving)
        {
            Vector3 destination = new Vector3(Random.Range(minX, maxX), 0, Random.Range(minZ, maxZ));
            return destination;
        }
    }
}
