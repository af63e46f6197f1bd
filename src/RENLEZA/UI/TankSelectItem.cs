/*
 * One tank in a centring scroll list. It shows locked or unlocked widgets based on the tank's
 * level. When the list centres on it and the tank is owned, it shows the play button and selects
 * that tank for the player. Tank data is fetched once in Awake, and locking is checked again on
 * every enable.
 */
using UnityEngine;

namespace RENLEZA.UI
{
    public class TankSelectItem : MonoBehaviour
    {
        public TankType tankType;
        public UICenterOnChild centerOnChild;
        public GameObject lockedWidget;
        public GameObject unlockedWidget;
        public UILabel requiredLevelLabel;
        public GameObject PlayButton;
        private TankData tankData;
        public bool centerOnStart;
        /// <summary>
        /// True while this item is the centred one, so repeated centre events for the same item
        /// only select it once.
        /// </summary>
        private bool isCentered;
        private void Awake()
        {
            centerOnChild.onCenter += CenterOnChild_OnCenter;
            // The data is looked up once, but its level is read again on each check, so it
            // reflects later changes to that data.
            tankData = TankDataManager.instance.GetTankData(tankType);
        }

        private void CheckLocked()
        {
            // Level 0 means not owned yet; the item shows the required level and its collider is
            // turned off until it is owned.
            if (tankData.level == 0)
            {
                lockedWidget.SetActive(true);
                unlockedWidget.SetActive(false);
                requiredLevelLabel.text = tankData.reqLevel.ToString();
                GetComponent<Collider>().enabled = false;
            }
            else
            {
                lockedWidget.SetActive(false);
                unlockedWidget.SetActive(true);
                GetComponent<Collider>().enabled = true;
            }
        }

        private void OnEnable()
        {
            if (centerOnStart)
            {
                centerOnChild.CenterOn(transform);
            }
            CheckLocked();
        }

        private void CenterOnChild_OnCenter(GameObject selectedTank)
        {
            if (selectedTank == gameObject)
            {
                if (!isCentered)
                {
                    isCentered = true;
                    if (tankData.level > 0)
                    {
                        PlayButton.SetActive(true);
                        Player.instance.SetSelectedTankType(tankType);
                    }
                    else
                    {
                        PlayButton.SetActive(false);
                    }
                }
            }
            else
            {
                // Centring any other item clears the flag, so coming back to this item selects it
                // again.
                isCentered = false;
            }
        }
    }
}
