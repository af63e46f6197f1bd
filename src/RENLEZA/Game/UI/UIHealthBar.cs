/*
 * Draws one health icon per point of the player's current HP, rounded. After NetLevelSetup reports
 * the player, it follows the player's Destroyable through OnHealthChanged. Missing icons are
 * created left to right, surplus ones are taken off the end of the list and fade out on their own,
 * and if the Destroyable is gone every icon fades.
 */
using UnityEngine;
using System.Collections.Generic;

using RENLEZA.Game.Destroy;

namespace RENLEZA.Game.UI
{
    public class UIHealthBar : MonoBehaviour
    {
        public UIWidget anchor;
        public GameObject healthIconPrefab;

        Destroyable playerDestroyable;

        List<UIWidget> healths = new List<UIWidget>();

        void Awake()
        {
            NetLevelSetup.Instance.OnInitCompleted += NetLevelSetup_OnInitCompleted;
        }

        void NetLevelSetup_OnInitCompleted( GameObject player )
        {
			// A null player leaves the bar empty and unsubscribed.
			if ( player )
			{
				playerDestroyable = player.GetComponent<Destroyable>();
				playerDestroyable.OnHealthChanged += playerDestroyable_OnHealthChanged;
				UpdateHealthIcons();
			}
        }

        void playerDestroyable_OnHealthChanged()
        {
            UpdateHealthIcons();
        }

        void UpdateHealthIcons()
        {
            if (playerDestroyable != null)
            {
                // Mathf.RoundToInt sends halves to the even number, so 2.5 HP shows 2 icons and
                // 3.5 HP shows 4.
                int currentIcons = Mathf.RoundToInt(playerDestroyable.HpCurrent);
                if (currentIcons < 0)
                    currentIcons = 0;
                if (currentIcons > healths.Count)
                {
                    CreateHealthIcons();
                }
                else if (currentIcons < healths.Count)
                {
                    // Removal walks back from the end so that RemoveAt does not shift the indices
                    // still to be visited.
                    for (int i = healths.Count - 1; i >= currentIcons; i--)
                    {
                        healths[i].GetComponent<HealthIcon>().HideAndDestroy();
                        healths.RemoveAt(i);
                    }
                }
            } else
            {
                if(healths.Count > 0)
                {
                    for (int i = 0; i < healths.Count; i++)
                    {
                        healths[i].GetComponent<HealthIcon>().HideAndDestroy();
                    }
                    healths.Clear();
                }
            }
        }

        void CreateHealthIcons()
        {
            for (int i = 0; i < Mathf.RoundToInt(playerDestroyable.HpCurrent); i++)
            {
                // Existing icons are kept and only indices past the end of the list are created,
                // so the list stays in slot order.
                if (i >= healths.Count)
                {
                    CreateHealthIcon(i);
                }
            }
        }

        void CreateHealthIcon(int i)
        {
            GameObject newHealthIconGameObject = (GameObject)Instantiate(healthIconPrefab, Vector3.zero, Quaternion.identity);
            newHealthIconGameObject.transform.parent = anchor.transform;
            newHealthIconGameObject.transform.localScale = new Vector3(1, 1, 1);
            var uiWidget = newHealthIconGameObject.GetComponent<UIWidget>();
            // Each icon sits 80 units further along than the one before it: icon 0 is at 150 and
            // icon 2 at 310.
            uiWidget.SetAnchor(anchor.gameObject, 150 + 80 * i, 43, 0, -43);
            healths.Add(uiWidget);
        }
    }
}
