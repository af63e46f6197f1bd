/*
 * A button that, when clicked, swaps its sprite to the pressed texture and plays a scale tween
 * forward. When the forward tween finishes, it restores the normal sprite and plays the tween in
 * reverse. When the reverse finishes, it calls ActionAfterClick, which subclasses override.
 * Without a scale tween, ActionAfterClick runs at once.
 */
using UnityEngine;

namespace RENLEZA.UI
{
    public class AnimatedButton : Button
    {
        public UISprite uiSprite;
        public TweenScale tweenScale;
        public Texture normal;
        public Texture pressed;
        public bool changeScale = true;
        public bool changeSprite = true;
        /// <summary>
        /// True from a click until the forward tween ends, so OnRescaled can tell which direction
        /// just finished.
        /// </summary>
        private bool forward;

        protected override void Awake()
        {
            base.Awake();
            if (changeSprite && uiSprite == null)
            {
                uiSprite = GetComponent<UISprite>();
            }
            if (changeScale)
            {
                if (tweenScale == null)
                {
                    tweenScale = GetComponent<TweenScale>();
                }
                if (tweenScale)
                {
                    // One callback serves both directions, because both forward and reverse
                    // playback end by calling OnRescaled.
                    tweenScale.AddOnFinished(OnRescaled);
                }
            }

        }

        public override void Action()
        {
            base.Action();
            forward = true;

            if (changeSprite)
            {
                SetTexture(pressed);
            }
            if (changeScale && tweenScale)
            {
                tweenScale.PlayForward();
            }
            else
            {
                ActionAfterClick();
            }
        }

        public virtual void ActionAfterClick()
        {

        }

        protected void OnRescaled()
        {
            if (forward)
            {
                forward = false;
                if (changeSprite)
                {
                    SetTexture(normal);
                }
                if (changeScale)
                {
                    tweenScale.PlayReverse();
                }
            }
            else
            {
                ActionAfterClick();
            }
        }

        private void SetTexture(Texture texture)
        {
            // The sprite is picked by the texture's name, so the atlas needs a sprite with that
            // name.
            uiSprite.spriteName = texture.name;
        }
    }
}
