/*
 * Scrolls a UIDraggableCamera horizontally toward a target x. StartScroll sets the target and
 * enables this component. Each Update scrolls in proportion to the remaining distance, and once
 * within one unit the component keeps running for dampTime more seconds before disabling itself.
 * SetPosition jumps the camera there directly.
 */
using UnityEngine;
using Utility;

namespace RENLEZA.UI
{
    public class DragCameraToPosition : MonoBehaviour
    {
        Vector2 targetPosition;

        UIDraggableCamera draggableCamera;
        public float dampTime = 3;

        bool damping;
        float dampTimer;

        void Awake()
        {
            if (draggableCamera == null)
            {
                draggableCamera = GetComponent<UIDraggableCamera>();
            }

            // Starts disabled so Update only runs after StartScroll.
            enabled = false;
        }

        public void StartScroll(Vector3 targetPos)
        {
            targetPosition = targetPos;
            targetPosition.y = 0;
            damping = false;
            enabled = true;
        }

        public void SetPosition(Vector3 targetPos)
        {
            targetPosition = targetPos;
            targetPosition.y = 0;
            draggableCamera.transform.position = new Vector3(targetPos.x,
                draggableCamera.transform.position.y, draggableCamera.transform.position.z);
        }

        void Update()
        {
            var distX = targetPosition.x - transform.position.x;
            // The distance is capped at ±5 so the step stays bounded: a gap of 8 scrolls by
            // -0.025, the same as a gap of 5.
            draggableCamera.Scroll(-0.005f * Mathf.Clamp(distX, -5.0f, 5.0f));

            // The settle timer starts only once per scroll, the first time the gap drops under one
            // unit; scrolling continues while it runs.
            if (damping == false && Mathf.Abs(distX) < 1)
            {
                damping = true;
                dampTimer = 0;
            }

            if (damping)
            {
                dampTimer += Time.deltaTime;
                if (dampTimer >= dampTime)
                {
                    enabled = false;
                }
            }
        }
    }
}
