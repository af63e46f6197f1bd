/*
 * Wanders an AI unit between random points of the MoveArea it starts in: every few seconds it
 * picks a point in the area's rectangle, gives the body a velocity kick toward it and lets Moving
 * push it there, stopping once close enough.
 */
using UnityEngine;
using RENLEZA.Game.Move.Patterns;

namespace RENLEZA.Game.Move
{
    public class MovingAI : Moving 
    {
        public float startNavTime;
        private float navTime;
        private float navTimer = 0;

        public MoveArea moveArea;

        //boundaries
        private float minX;
        private float maxX;
        private float minZ;
        private float maxZ;
	
        public Vector3 destination;
        bool isMoving = false;

        public TankTower tankTower = null;

        protected override void Start () 
        {
            base.Start();

            // Bounds are copied once here, so later changes to the area's limits do not affect
            // this unit.
            moveArea = MAController.instance.FindMoveArea(tform.position);

            minX = moveArea.minX;
            maxX = moveArea.maxX;
            minZ = moveArea.minZ;
            maxZ = moveArea.maxZ;
        }

        protected override void Update()
        {
            base.Update();
            AttemptMove();
        }


        private void AttemptMove()
        {
            Vector3 dist = destination - tform.position;

            // Arrival compares the squared 3D distance with 0.1, roughly 0.32 units.
            bool hasDestination = isMoving && dist.sqrMagnitude < 0.1f;
            if (hasDestination)
            {
                SetMovement(Vector3.zero);
                isMoving = false;
            }
            // navTime and navTimer both start at 0, so the first destination is picked on the
            // second frame; after that the interval is startNavTime plus or minus one second, e.g.
            // 2 to 4 seconds for a startNavTime of 3.
            if (navTimer > navTime)
            {
                SetDestination();
                navTime = startNavTime + Random.Range(-1f, 1f);
                navTimer = 0;
            }
            else
            {
                navTimer += ds.dTime;
            }
        }

        void SetDestination()
        {
            isMoving = true;

            GenerateDestination();
            rbody.velocity = (destination - tform.position).normalized * maxSpeed * ds.dTime * .05f;
            Vector3 dir = destination - tform.position;
            SetMovement(dir.normalized);
            
            if (tankTower != null)
            {
                tankTower.UpdateTowerRotation();
            }
        }

        private void GenerateDestination()
        {
            destination = new Vector3(Random.Range(minX, maxX), 0, Random.Range(minZ, maxZ));
        }
    }
}
