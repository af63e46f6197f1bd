/*
 * Drives a Rigidbody with a continuous force along a direction set by SetMovement, and turns the
 * body about the vertical axis to face that direction; subclasses decide the direction each frame.
 */
using UnityEngine;

namespace RENLEZA.Game.Move
{
    public class Moving : MonoBehaviour 
    {
        protected DynamicSettings ds = null;
        public float maxSpeed;

        protected Vector3 moveDirection = Vector3.zero;
        public Transform directorTform = null;
        private float mv;
        protected Transform tform = null;
        protected Rigidbody rbody = null;

        protected virtual void Awake () 
        {
            tform = transform;
            rbody = GetComponent<Rigidbody>();
            // mv caches the force scale, maxSpeed times mass; only Awake and SetMaxSpeed recompute
            // it, so writing maxSpeed directly leaves the applied force unchanged.
            mv = maxSpeed * rbody.mass;
            ds = DynamicSettings.instance;
            moveDirection = Vector3.zero;
        }

        public virtual void SetMaxSpeed(float value)
        {
            if (value > 0)
            {
                // Input is scaled by 100: a value of 2 on a body of mass 1.5 gives maxSpeed 200
                // and mv 300; zero or negative values are ignored.
                maxSpeed = value * 100;
                mv = maxSpeed * GetComponent<Rigidbody>().mass;
            }
        }

        // Use this for initialization
        protected virtual void Start () 
        {

        }
	
        // Update is called once per frame
        protected virtual void Update()
        {
        }

        protected virtual void FixedUpdate()
        {
            rbody.AddForce(moveDirection * mv * ds.fdTime, ForceMode.Force);
        }

        public void SetMovement(Vector3 direction)
        {
            moveDirection = direction;
            if (direction != Vector3.zero)
            {
                directorTform.LookAt(tform.position + moveDirection);
                tform.Rotate(new Vector3(0,(directorTform.eulerAngles.y - tform.eulerAngles.y),0), Space.World);
            }
        }
    }
}
