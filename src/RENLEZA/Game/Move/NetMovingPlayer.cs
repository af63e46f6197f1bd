/*
 * Moves a networked player's unit from the on-screen joystick only, clamping the doubled offset to
 * the range -1 to 1 on each axis.
 */
using UnityEngine;

namespace RENLEZA.Game.Move
{
    public class NetMovingPlayer : Moving
    {
        private PlayerControls pc;

        private Vector2 moveInput = Vector3.zero;

        protected override void Start()
        {
            base.Start();
            SetPlayerControls();
        }
        
        protected override void Update()
        {
            GetInputs();
            base.Update();
            SetMovement(new Vector3(moveInput.x, 0, moveInput.y));
        }
        
        protected void SetPlayerControls()
        {
            if (PlayerControls.Instance)
            {
                pc = PlayerControls.Instance;
            }
                
        }
        
        private void GetInputs()
        {
            // With no PlayerControls found at Start, moveInput keeps its initial zero and the unit
            // gets no push.
            if (pc)
            {
                moveInput = new Vector2(Mathf.Clamp(pc.joyPosition.x * 2, -1, 1), Mathf.Clamp(pc.joyPosition.y * 2, -1, 1));
            }
        }
    }
}
