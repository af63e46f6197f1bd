/*
 * Shows a number on a label, either at once or by counting up to it frame by frame. SetNextValue
 * sets the target and enables the component, and Update disables it again once the target is
 * reached.
 */
using UnityEngine;

namespace RENLEZA.Game.UI
{
    public class GoldLabelUpdate : MonoBehaviour
    {
        public enum AnimationMode
        {
            None,
            Fast,
            Full
        }

        float _currentValue;
        int currentValue;
        int nextValue;
        public UILabel goldLabel;
        public AnimationMode animationMode;

        DynamicSettings ds;

        void Start()
        {
            ds = DynamicSettings.instance;
        }

        public void SetNextValue(int newNextValue)
        {
            nextValue = newNextValue;
            // None mode writes the label directly and leaves _currentValue where it was; later
            // animations count up from that value.
            if(animationMode == AnimationMode.None) {

                currentValue = nextValue;
                goldLabel.text = currentValue.ToString();

            }
            else {
                enabled = true;
            }
        }

        void Update()
        {
            if (_currentValue < nextValue)
            {
                // Full mode steps by 0.05 plus the remaining gap times ds.dTime, so a gap of 100
                // with dTime 0.02 steps by 2.05. Fast mode adds 1 per frame.
                if (animationMode == AnimationMode.Full)
                    _currentValue += 0.05f + (nextValue - _currentValue) * ds.dTime;
                else
                    _currentValue += 1;
                if (_currentValue > nextValue)
                    _currentValue = nextValue;
                int roundedValue = Mathf.RoundToInt(_currentValue);
                // The label changes only when the rounded value grows, so the text never counts
                // down.
                if (roundedValue > currentValue)
                {
                    currentValue = roundedValue;
                    goldLabel.text = currentValue.ToString();
                }
            }
            else
            {
                enabled = false;
            }
        }
    }
}
