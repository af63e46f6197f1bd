/*
 * Once HideAndDestroy is called, fades the sprite's alpha each frame and removes the object when
 * the alpha reaches zero.
 */
using UnityEngine;
namespace RENLEZA.Game
{
    public class HealthIcon : MonoBehaviour
    {
        UISprite sprite;
        bool hideAndDestroy;
        public float hideSpeed;

        void Awake()
        {
            sprite = GetComponent<UISprite>();
        }

        public void HideAndDestroy()
        {
            hideAndDestroy = true;
        }

        void Update()
        {
            if(hideAndDestroy)
            {
                var color = sprite.color;
                // Alpha drops by hideSpeed per second, so starting from 1 with hideSpeed 2 the
                // icon is gone after about half a second.
                sprite.color = new Color(color.r, color.g, color.b, color.a - hideSpeed * Time.deltaTime);
                if(sprite.color.a <= 0)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
