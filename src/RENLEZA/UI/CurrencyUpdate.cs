/*
 * Keeps a label showing Gold.gold, refreshed on enable, at Start and on each Gold.OnGoldChanged.
 * The static event is unsubscribed in OnDestroy so that it keeps no handler of a destroyed label.
 */
using UnityEngine;

namespace RENLEZA.UI
{
    public class CurrencyUpdate : MonoBehaviour
    {
        public UILabel goldLabel;

        void Start()
        {
            Gold.OnGoldChanged += Gold_OnGoldChanged;
            UpdateValues();
        }

        void Gold_OnGoldChanged(int value)
        {
            UpdateValues();
        }

        void OnEnable()
        {
            UpdateValues();
        }

        void UpdateValues()
        {
            goldLabel.text = Gold.gold.ToString();
        }

        void OnDestroy()
        {
            Gold.OnGoldChanged -= Gold_OnGoldChanged;
        }
    }
}
