/*
 * Plays the click sound through SoundPlayer on every click and does not call the base Action.
 */
using UnityEngine;

namespace RENLEZA.UI
{
    public sealed class ClickSoundButton : Button
    {
        public override void Action()
        {
            SoundPlayer.instance.PlayClick();
        }
    }
}
