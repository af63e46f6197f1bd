/*
 * Singleton that owns the on-screen joystick and shot button: it shows them only while a game
 * runs, turns a touch into a world point by raycasting from the game camera, and points the
 * camera's SmoothFollow at the player once network setup completes.
 */
using RENLEZA.UI.Game;
using UnityEngine;
using Utility;

namespace RENLEZA.Game
{
	public class PlayerControls : MonoBehaviour 
	{
	    #region Events
	    public event playerShot OnPlayerShot = null;
	    #endregion Events

        private static PlayerControls instance;

        public DynamicStick joystick;
        public ShotButton shotButton;

	    private Camera gameCamera;

	    public static PlayerControls Instance 
	    {
	        get {
	            // Lazy lookup lets other scripts read Instance before this Awake runs.
	            if (instance == null)
	                instance = FindObjectOfType<PlayerControls>();
	            return instance;
            }
        }

		public Vector2 joyPosition
		{
			get { return joystick._JoyOffset; }
		}

	    public Camera GameCamera {
	        get {
	            if (gameCamera == null) {
	                // The first camera in Camera.allCameras is cached on first use.
	                gameCamera = Camera.allCameras [0];
	            }
	            return gameCamera;
	        }
	    }

		void Awake () 
		{
			// A second instance removes only this component, not its GameObject, and leaves the
			// first instance's subscriptions untouched.
			if (instance == null || instance == this) {
				instance = this;
				// Controls stay hidden until OnGameStarted fires.
				DisablePlayerControls();
				NetLevelSetup.Instance.OnInitCompleted += NetLevelSetup_OnInitCompleted;
				GameEvents.instance.OnGameStarted += GameEvents_OnGameStarted;
				GameEvents.instance.OnGamePaused += GameEvents_OnGamePaused;
				GameEvents.instance.OnGameResumed += GameEvents_OnGameResumed;
				GameEvents.instance.OnGameOver += GameEvents_OnGameOver;
			}
			else {
                Destroy(this);
			}
		}

	    public void Shot()
	    {
	        Vector3 fingerCoord;


            // Uses the most recent touch; there must be at least one, since touchCount - 1 is the
            // index.
            Touch touch = Input.GetTouch(Input.touchCount - 1);
            fingerCoord = new Vector3(touch.position.x, touch.position.y, 0);

            Ray tapRay = GameCamera.ScreenPointToRay(fingerCoord);
            RaycastHit tapInfo;

            bool hitSmth = Physics.Raycast(tapRay, out tapInfo);
            // OnPlayerShot fires only when the ray hits a collider, carrying the hit point in
            // world space.
            if (hitSmth && OnPlayerShot != null) {
                OnPlayerShot(tapInfo.point);
            }
	    }

	    void GameEvents_OnGameOver(GameResult result) {
	        DisablePlayerControls();
	    }

		void GameEvents_OnGameResumed() {
			EnablePlayerControls();
		}

		void GameEvents_OnGamePaused() {
			DisablePlayerControls();
		}

		void GameEvents_OnGameStarted() {
			EnablePlayerControls();
		}

    	void EnablePlayerControls() {
			joystick.gameObject.SetActive(true);
			shotButton.gameObject.SetActive(true);
		}

		void DisablePlayerControls() {
			joystick.gameObject.SetActive(false);
			shotButton.gameObject.SetActive(false);
		}

        void NetLevelSetup_OnInitCompleted(GameObject player)
        {
            if (player)
            {
                this.GameCamera.GetComponent<SmoothFollow>().Target = player.transform;
            }
        }

        public delegate void playerShot(Vector3 shotPos);
	}
}
