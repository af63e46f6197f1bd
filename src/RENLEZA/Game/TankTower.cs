/*
 * Aims and fires a tank turret. Shot turns the turret toward a point and fires from every shot
 * point at once, or, when shotsDelay is positive, from one point per delay in Update. Each shot
 * clones bulletPrefab, plays the point's effects and raises OnShot. Update then kicks the turret
 * back along the firing direction and eases it home, keeping isShooting set until it is home and
 * all shots are done. After towerTime without a shot, the turret slowly turns back to the tank's
 * heading.
 */
using UnityEngine;

namespace RENLEZA.Game
{
    public class TankTower : MonoBehaviour
    {
        public delegate void shot(GameObject bullet);
        public event shot OnShot;

        public GameObject bulletPrefab;
        public ShotPoint[] shotPoints;
        public float towerTime = 5;
        public float recoil;

        bool isShooting;
        bool isRecoil;

        Vector3 startPosition;
        Vector3 recPosition;

        Transform tank;

        Quaternion towerRotation;
        float towerTimer;

        public float shotsDelay;
        public float shotSpread;

        bool shotsIsDelayed;
        bool allShotsDone;

        float shotsTimer;
        int currentShotPoint;

        Transform tform;

        protected DynamicSettings ds;

        float recoilK;

        protected virtual void Awake()
        {
            tform = transform;
            // The root transform is treated as the tank: recoil is expressed in its space and the
            // turret returns to its rotation.
            tank = tform.root;
            startPosition = tform.localPosition;
            towerRotation = tform.rotation;
        }

        // Use this for initialization
        protected virtual void Start()
        {
            ds = DynamicSettings.instance;

            shotsIsDelayed = shotsDelay > 0;
            allShotsDone = true;

            // The threshold is squared to match sqrMagnitude comparisons: recoil 2 gives a
            // distance of 0.2, so the threshold is 0.04.
            recoilK = Mathf.Pow(recoil * 0.1f, 2); //.1f - recivate shot position factor
        }

        // Update is called once per frame
        protected virtual void Update()
        {
            if (isShooting)
            {
                if (isRecoil)
                {
                    if ((recPosition - tform.localPosition).sqrMagnitude > recoilK)
                    {
                        // Each frame closes a dTime*15 fraction of the gap, so the motion slows
                        // near the target and ends once within the threshold.
                        tform.localPosition = Vector3.Lerp(tform.localPosition, recPosition, ds.dTime * 15);
                    }
                    else
                    {
                        isRecoil = false;
                    }
                }
                else
                {
                    if ((startPosition - tform.localPosition).sqrMagnitude > recoilK)
                    {
                        tform.localPosition = Vector3.Lerp(tform.localPosition, startPosition, ds.dTime * 15);
                    }
                    else if (allShotsDone)
                    {
                        isShooting = false;
                    }
                }

                if (shotsIsDelayed && !allShotsDone)
                {
                    // In delayed mode the first shot comes after one full delay. The timer
                    // restarts after each shot, and the point index wraps to 0 once every point
                    // has fired.
                    if (shotsTimer > shotsDelay)
                    {
                        MakeShot();
                        shotsTimer = 0;

                        currentShotPoint++;

                        if (currentShotPoint >= shotPoints.Length)
                        {
                            allShotsDone = true;
                            currentShotPoint = 0;
                        }
                    }
                    else
                    {
                        shotsTimer += ds.dTime;
                    }
                }
            }

            if (towerTimer > towerTime)
            {
                // Rate dTime makes the turn back to the hull heading gradual and frame-rate aware.
                tform.rotation = Quaternion.Lerp(tform.rotation, tank.rotation, ds.dTime);
            }
            else
            {
                towerTimer += ds.dTime;
            }

        }

        public void UpdateTowerRotation()
        {
            // Within towerTime of the last shot this reapplies the rotation recorded by Shot;
            // after that it does nothing, and Update's return turn takes over.
            if (towerTimer < towerTime)
            {
                tform.rotation = towerRotation;
            }
        }

        public void Shot(Vector3 shotDirection)
        {
            // The target is raised to the turret's own height so LookAt only changes yaw.
            shotDirection = new Vector3(shotDirection.x, tform.position.y, shotDirection.z);

            tform.LookAt(shotDirection);
            towerRotation = tform.rotation;

            towerTimer = 0;

            isShooting = true;
            allShotsDone = false;

            if (!shotsIsDelayed)
            {
                MakeAllShots();
            }
        }

        void MakeShot()
        {
            if (shotSpread > 0)
            {
                // The random yaw of up to ±shotSpread degrees stays on the turret, so later
                // delayed shots start from it.
                tform.Rotate(new Vector3(0, Random.Range(-1.0f, 1.0f) * shotSpread, 0), Space.World);
            }

            MakeShotFromPoint(shotPoints[currentShotPoint]);
            // The recoil target lies recoil units behind the rest position, opposite the firing
            // direction expressed in the tank's space.
            recPosition = startPosition - tank.InverseTransformDirection(tform.forward) * recoil;
            isRecoil = true;

        }

        void MakeAllShots()
        {
            foreach (var shot in shotPoints)
            {
                MakeShotFromPoint(shot);
            }

            recPosition = startPosition - tank.InverseTransformDirection(tform.forward) * recoil;
            isRecoil = true;

            allShotsDone = true;

            
        }

        void MakeShotFromPoint(ShotPoint shotPoint)
        {
            var bulletPosition = shotPoint.transform.position;
            // Bullets always start at height 0.5, whatever the barrel's height.
            bulletPosition.y = 0.5f;

            GameObject bullet = (GameObject)Instantiate(bulletPrefab, bulletPosition, shotPoint.transform.rotation);
            // bulletPrefab may be an inactive template, so each clone is activated explicitly.
            bullet.SetActive(true);

            shotPoint.Shot();

            if (OnShot != null)
            {
                OnShot(bullet);
            }
        }
    }
}
