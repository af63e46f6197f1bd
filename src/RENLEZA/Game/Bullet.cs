/*
 * Drives a fired projectile. Start launches it with an impulse along its forward axis. Each
 * collision is sorted into a CollisionResult and announced through OnHit, and then the bullet
 * either spends a rebound or blows up. Blowing up detaches and activates the explosion, spawns
 * evenly spread cluster bullets that carry the same owner id, and destroys the bullet. The
 * hasBlownUp flag keeps a later contact from repeating the damage and explosion.
 */
using UnityEngine;
using RENLEZA.Game.Destroy;

namespace RENLEZA.Game
{
    public class Bullet : MonoBehaviour
    {
        public delegate void hit(CollisionResult result);
        public event hit OnHit;

        public enum CollisionResult
        {
            HitDestroyable, HitUndestroyable, HitBullet, BounceDestroyable, BounceUndestroyable
        }

        public int ownerID;

        public bool isShatter;
        public float damage;
        public float bulletSpeed;
        public Transform explosion;

        public int rebound = 0;

        public int clusters;
        public GameObject clusterPrefab;

        private Transform tform;

        // Use this for initialization
        void Start()
        {

            tform = transform;
            rbody = GetComponent<Rigidbody>();

            // Scaling the impulse by mass gives a velocity change of bulletSpeed whatever the
            // body's mass.
            rbody.AddForce(transform.forward * bulletSpeed * rbody.mass, ForceMode.Impulse);
        }

        Rigidbody rbody;

        void OnCollisionExit()
        {
            // After a bounce, turns the bullet to face its new velocity, so its forward axis
            // follows the travel direction that cluster spreading starts from.
            tform.LookAt(tform.position + rbody.velocity);
        }

        bool hasBlownUp;

        void OnCollisionEnter(Collision other)
        {
            // Destroy only takes effect at the end of the frame, so without this flag a second
            // contact in the same frame would deal damage and explode again.
            if (hasBlownUp) return;

            // Components are looked up on the hit object's root, so a collider on any child counts
            // as its whole object.
            var destroyable = other.transform.root.GetComponent<Destroyable>();
            var bullet = other.transform.root.GetComponent<Bullet>();

            CollisionResult result;

            if (destroyable)
            {
                // reflection acts as a probability: with 0.5, about half the hits on that object
                // bounce. This case does not look at the rebound count.
                if (destroyable.reflection > 0 && Random.Range(0.0f, 1.0f) <= destroyable.reflection)
                {
                    result = CollisionResult.BounceDestroyable;
                }
                else
                {
                    result = CollisionResult.HitDestroyable;
                }
            }
            else if (bullet)
            {
                result = CollisionResult.HitBullet;
            }
            else if(rebound > 0)
            {
                result = CollisionResult.BounceUndestroyable;
            }
            else
            {
                result = CollisionResult.HitUndestroyable;
            }

            // Listeners are told the result before damage is dealt and before the bullet is
            // destroyed.
            if (OnHit != null)
            {
                OnHit(result);
            }

            switch (result)
            {
                case CollisionResult.HitDestroyable:
                    destroyable.TakeDamage(damage, ownerID);
                    BlowUp();
                    break;

                case CollisionResult.HitBullet:
                    BlowUp();
                    break;

                case CollisionResult.HitUndestroyable:
                    BlowUp();
                    break;

                case CollisionResult.BounceDestroyable:
                    rebound--;
                    break;

                case CollisionResult.BounceUndestroyable:
                    rebound--;
                    break;
            }
        }

        void BlowUp()
        {
            hasBlownUp = true;
            // Unparenting keeps the explosion alive when Destroy removes the bullet's object.
            explosion.parent = null;
            explosion.gameObject.SetActive(true);

            if (clusters > 0)
            {
                CreateClusters();
            }

            Destroy(gameObject);
        }

        void CreateClusters()
        {
            var rotation = tform.eulerAngles;
            // Worked example: with 4 clusters the step is 90 degrees. After a random 0 to 45
            // degree offset, the clusters get yaw base+offset+90, +180, +270 and +360.
            var nextClusterAngle = (360.0f / clusters);
 
            var clusterForward = rotation;
            clusterForward.y += Random.Range(0.0f, 45.0f);

            for (int i = 0; i < clusters; i++)
            {
                clusterForward.y += nextClusterAngle;

                GameObject cluster = (GameObject)Instantiate(clusterPrefab, tform.position, Quaternion.Euler(clusterForward));
                // The shooter's id is copied so damage from clusters is credited to the same
                // owner.
                cluster.GetComponent<Bullet>().ownerID = ownerID;
            }
        }
    }
}
