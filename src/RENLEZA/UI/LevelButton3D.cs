/*
 * A level tile on a 3D campaign map. On Start it reads this level's stars from LevelStats, decides
 * whether the level is open, shows the matching objects and stars, spawns an enemy tank, and may
 * centre the camera on itself. While nextNode is active, each frame turns a lifted touch or a
 * mouse press into a raycast. A hit on the open tile sets up a single-player campaign game for
 * this level and moves the menu to nextNode.
 */
using RENLEZA.UI.Nodes;
using UnityEngine;

namespace RENLEZA.UI
{
    public class LevelButton3D : MonoBehaviour
    {

        public int level;
        public GameObject availableObj;
        public GameObject unavailableObj;
        public Transform playerTankPosition;
        public TextMesh levelText;
        public GameObject enemyTankPrefab;
        public GameObject playerTankPrefab;
        public GameObject[] stars;
        public MenuNode nextNode;
        public Transform button;
        public Transform moveArea;
        public Camera mainCamera;
        private int starsCount;
        private bool available;
        
        // Use this for initialization
        void Start()
        {
            starsCount = LevelStats.GetLevelStats(1, level, LevelStats.LevelType.Campaign);
            // Open when this is level 1, when the previous level has any stars, or when this level
            // has stars; e.g. level 3 with 0 stars is open if level 2 has 1 star.
            available = level == 1 || LevelStats.GetLevelStats(1, level - 1, LevelStats.LevelType.Campaign) > 0 || starsCount > 0;
            levelText.text = level.ToString();
            CheckStars();
            CheckAvailable();

            if (enemyTankPrefab)
            {
                // The enemy tank spawns at moveArea for every tile, open or closed, whenever a
                // prefab is set.
                Instantiate(enemyTankPrefab, moveArea.position, Quaternion.identity);
            }
            if (available)
            {
                // With no level chosen yet, the camera centres on the first open level that has no
                // stars and whose next level has none, or on the last level.
                if (LevelLoadingController.NextSingleLevel == 0)
                {
                    // E.g. with stars on levels 1 and 2 only: level 2 fails because it has stars,
                    // while level 3 is open, has none, and level 4 has none, so level 3 centres.
                    if ((LevelStats.GetLevelStats(1, level + 1, LevelStats.LevelType.Campaign) <= 0
                        && LevelStats.GetLevelStats(1, level, LevelStats.LevelType.Campaign) == 0)
                        || level == LevelStats.LEVELS_COUNT)
                    {
                        CenterCamera(true);
                    }
                }
                else if (LevelLoadingController.NextSingleLevel == level)
                {
                    CenterCamera(true);
                }
            }
        }

        private void CheckAvailable()
        {
            availableObj.SetActive(available);
            unavailableObj.SetActive(!available);
            // Disabling the component stops Update, so closed tiles ignore clicks.
            enabled = available;
        }

        private void CheckStars()
        {
            // Shows the first starsCount star objects and hides the rest; e.g. 2 stars with 3
            // objects shows indices 0 and 1.
            for (int i = 0; i < stars.Length; i++)
            {
                if (i < starsCount)
                {
                    stars[i].SetActive(true);
                }
                else
                {
                    stars[i].SetActive(false);
                }
            }
        }

        // Update is called once per frame
        void Update()
        {
            // A zero vector stands for no input this frame. While any finger is down, touch is
            // checked instead of the mouse.
            Vector3 position = new Vector3();
            if (nextNode.currentState == NodeState.Active)
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);

                    // Only the end of the first touch counts, so a touch selects when it is
                    // lifted.
                    if (touch.phase == TouchPhase.Ended)
                        position = new Vector3(touch.position.x, touch.position.y);
                }
                else if (Input.GetMouseButtonDown(0))
                {
                    position = Input.mousePosition;
                }
                if (position != Vector3.zero)
                {
                    Ray ray = mainCamera.ScreenPointToRay(position);
                    RaycastHit hit;

                    // Check if the mouse was clicked over a 3D object
                    if (Physics.Raycast(ray, out hit))
                    {
                        // The collider hit must belong to availableObj itself; a collider on a
                        // child object does not count.
                        if (hit.collider.gameObject == availableObj)
                        {
                            // Uses the scrolling move, unlike the instant move used from Start.
                            CenterCamera(false);
                            LevelLoadingController.gameType = GameType.SinglePlayer;
                            LevelLoadingController.SingleGameType = SingleGameType.Campaign;
                            LevelLoadingController.NextSingleLevel = level;
                            // NextSingleLevel is set before the move, so nodes shown next can
                            // already read the chosen level.
                            Menu.instance.MoveTo(nextNode);
                        }
                    }
                }
            }
        }

        public void CenterCamera(bool fast)
        {
            if (fast)
            {
                mainCamera.GetComponent<DragCameraToPosition>().SetPosition(transform.position);
            }
            else
            {
                mainCamera.GetComponent<DragCameraToPosition>().StartScroll(transform.position);
            }
            // Spawns a new player tank at playerTankPosition on each call and shows it through its
            // TankRenderer.
            GameObject tank = Instantiate(playerTankPrefab, playerTankPosition.position, playerTankPosition.rotation) as GameObject;
            tank.GetComponent<TankRenderer>().Show();
        }
    }
}
