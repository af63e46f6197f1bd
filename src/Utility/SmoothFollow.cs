/*
 * Moves a camera behind a target every LateUpdate, after the target has moved for the frame. Yaw
 * and height each ease toward the target's yaw and the target's height plus Height. The camera is
 * placed Distance behind the target along the eased yaw, optionally lerped there, and turned to
 * face the target unless dontLookAt is set. Finally its position is clamped to the x and z bounds.
 */
using UnityEngine;

namespace Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        public Transform Target;
        public float Distance = 10.0f;
        public float Height = 5.0f;
        public float HeightDamping = 2.0f;
        public float RotationDamping = 3.0f;

        public bool smooth;
        public float smoothMultiplier;

        public bool dontLookAt;

        Transform tform;

        public float constXMin;
        public float constXMax;
        public float constZMin;
        public float constZMax;


        void Start()
        {
            tform = transform;
        }

        void LateUpdate()
        {
            if (Target == null)
            {
                return;
            }

            float wantedRotationAngle = Target.eulerAngles.y;
            float wantedHeight = Target.position.y + Height;

            float currentRotationAngle = tform.eulerAngles.y;
            float currentHeight = tform.position.y;

            // Each frame closes a RotationDamping × deltaTime fraction of the yaw gap; LerpAngle
            // takes the short way across the 0/360 wrap.
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle,
                                                   wantedRotationAngle,
                                                   RotationDamping * Time.deltaTime);

            currentHeight = Mathf.Lerp(currentHeight,
                                       wantedHeight,
                                       HeightDamping * Time.deltaTime);

            var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            var negativePosition = tform.position;
            // Together with the previous line this yields the target's position, the starting
            // point for the offset.
            negativePosition += Target.position - tform.position;


            // With yaw 0 and Distance 10, the camera goes 10 units behind the target along -z.
            negativePosition -= currentRotation * Vector3.forward * Distance;

            if (smooth)
            {
                tform.position = Vector3.Lerp(tform.position, negativePosition, Time.deltaTime * smoothMultiplier);
            }
            else
            {
                tform.position = negativePosition;
            }
            
            // Height comes from the separately eased value, so the x/z smoothing does not affect
            // y.
            tform.position += new Vector3(0, currentHeight - tform.position.y, 0);

            if (!dontLookAt)
            {
                tform.LookAt(Target);
            }

            // Clamping comes after LookAt, so at a bound the rotation was computed from the
            // unclamped position.
            tform.position = new Vector3(Mathf.Clamp(tform.position.x, constXMin, constXMax),
                tform.position.y, Mathf.Clamp(tform.position.z, constZMin, constZMax));
        }
    }
}
