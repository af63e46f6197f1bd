/*
 * Steers a Moving component toward waypoints chosen by the current MovementPattern, itself drawn
 * from the current MovementPatternOptions. Update stops the unit on arrival, picks a new waypoint
 * every few seconds, and draws a new pattern whenever the current one is missing or can no longer
 * provide a destination.
 */
using System;
using UnityEngine;

namespace RENLEZA.Game.Move.Patterns
{
    [AddComponentMenu("Movement/MovingByPatterns")]
    [RequireComponent(typeof(Moving))]
    [DisallowMultipleComponent]
    public class MovingByPatterns : MonoBehaviour
    {
        public enum State
        {
            Moving,
            Waiting,
            NeedNewPattern,
            NeedNewOptions
        };

        public Moving moving;

        public State CurrentState = State.Waiting;

        public MovementPatternOptions CurrentOptions;
        public MovementPattern CurrentPattern;
        
        public Vector3 CurrentDestination;

        public float startNavTime = 3;
        private float navTime;
        private float navTimer = 0;

        private void Awake()
        {
            moving = GetComponent<Moving>();
        }
        // Use this for initialization
        void Start()
        {
            // Movement starts here only when options are already assigned in the inspector.
            if (CurrentOptions) {
                SetPattern(CurrentOptions.GetNextPattern(this, CurrentPattern));
                ChangeWaypoint();
                CurrentState = State.Moving;
            }
        }

        void ResetNavTime()
        {
            navTime = startNavTime + UnityEngine.Random.Range(-1f, 1f);
            navTimer = 0;
        }

        // Update is called once per frame
        protected void Update()
        {

            if (CurrentState == State.Moving)
            {
                // Arrival uses IsFarEnough, so within about 0.32 units the unit stops and waits.
                bool goalAchieved = !MovementPattern.IsFarEnough(moving.transform.position, CurrentDestination);
                if (goalAchieved)
                {
                    moving.SetMovement(Vector3.zero);
                    CurrentState = State.Waiting;
                }
            }

            bool needNewWaypoint = false;

            // navTime starts at 0, so the first timed waypoint change comes on the second frame;
            // later intervals are startNavTime plus or minus one second.
            if (navTimer > navTime) {
                needNewWaypoint = true;
                ResetNavTime();
            } else {
                navTimer += Time.deltaTime;
            }

            if (needNewWaypoint)
            {
                ChangeWaypoint();
                // Returning skips the pattern check for this frame.
                return;
            }

            bool needNewPattern = false;
            needNewPattern |= CurrentPattern == null;
            // The short-circuit keeps CanProvideDestination from being called on a null pattern.
            needNewPattern = needNewPattern || !CurrentPattern.CanProvideDestination(this);
            if (needNewPattern)
                SetPattern(CurrentOptions.GetNextPattern(this, CurrentPattern));
        }

        public void SetOptions(MovementPatternOptions newOptions)
        {
            if (newOptions == null)
                throw new ArgumentNullException("Cannot set null options");
            CurrentOptions = newOptions;
        }

        public void SetPattern(MovementPattern newPattern)
        {
            if (newPattern == null)
                throw new ArgumentNullException("Cannot set null pattern");
            CurrentPattern = newPattern;
        }

        /// <summary>
        /// Called by trigger zones after SetOptions so the new options take effect at once instead
        /// of at the next timer tick.
        /// </summary>
        public void RequestChangeWaypoint()
        {
            SetPattern(CurrentOptions.GetNextPattern(this, CurrentPattern));
            ChangeWaypoint();

        }

        private void ChangeWaypoint()
        {
            CurrentDestination = CurrentPattern.GetNextDestination(this);
            Rigidbody rb = moving.GetComponent<Rigidbody>();
            Transform tform = moving.transform;
            
            // The velocity kick is the direction times maxSpeed times the frame time times 0.05;
            // the steady push comes from Moving's force.
            rb.velocity = (CurrentDestination - tform.position).normalized * moving.maxSpeed * Time.deltaTime * 0.05f;
            Vector3 moveDir = CurrentDestination - tform.position;
            // When the destination is within about 0.32 units the previous move direction is left
            // as it was.
            if (moveDir.sqrMagnitude > 0.1f)
                moving.SetMovement(moveDir.normalized);
            CurrentState = State.Moving;
            // Requires an Attacker component on this object with a tankTower set.
            gameObject.GetComponent<Attack.Attacker>().tankTower.UpdateTowerRotation();
        }
    }
}
