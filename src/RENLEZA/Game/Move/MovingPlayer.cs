/*
 * Moves the player's unit from input read each frame: editor runs use the Horizontal and Vertical
 * axes, other builds the on-screen joystick of PlayerControls.
 */
using UnityEngine;

namespace RENLEZA.Game.Move
{
    public class MovingPlayer : Moving
    {
        private PlayerControls pc;

        private Vector2 moveInput;
    
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start ();
            SetPlayerControls();
        }
    
        protected override void Update()
        {
            base.Update();
            GetInputs();
            // Direction is sent every frame, so zero input also sets a zero pushing force.
            SetMovement(new Vector3(moveInput.x, 0, moveInput.y));
        }

        protected void SetPlayerControls()
        {
            pc = PlayerControls.Instance;
        }

        private void GetInputs()
        {
            if (Application.isEditor)
            {
                moveInput = new Vector2 (Input.GetAxis ("Horizontal"), Input.GetAxis ("Vertical"));
            }
            else
            {
                // The joystick offset is doubled then clamped, so 0.3 gives 0.6 and 0.7 saturates
                // at 1.
                moveInput = new Vector2(Mathf.Clamp(pc.joyPosition.x * 2, -1, 1), Mathf.Clamp(pc.joyPosition.y * 2, -1, 1));
            }
        }
    
    }
}
