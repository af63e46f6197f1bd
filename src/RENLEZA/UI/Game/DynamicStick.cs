using UnityEngine;

namespace RENLEZA.UI.Game
{
    /// <summary>
    /// On-screen stick; while pressed, _JoyOffset is the offset of the touch that began the press
    /// (or the mouse) from where it began, over radius, at most 1 long.
    /// </summary>
    public class DynamicStick : MonoBehaviour
    {
        public float radius = 100f;
        public Vector2 _JoyOffset;

        private bool pressed;
        private int fingerId;
        private Vector2 startPosition;

        public void SetPressed(bool value)
        {
            pressed = value;
            if (pressed)
            {
                // The latest touch began the press; -1 follows the mouse.
                fingerId = Input.touchCount > 0 ? Input.GetTouch(Input.touchCount - 1).fingerId : -1;
                startPosition = PointerPosition();
            }
            else
            {
                _JoyOffset = Vector2.zero;
            }
        }

        void Update()
        {
            if (pressed)
            {
                _JoyOffset = Vector2.ClampMagnitude((PointerPosition() - startPosition) / radius, 1f);
            }
        }

        private Vector2 PointerPosition()
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.fingerId == fingerId)
                {
                    return touch.position;
                }
            }
            return Input.mousePosition;
        }
    }
}
