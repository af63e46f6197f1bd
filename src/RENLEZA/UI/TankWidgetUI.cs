/*
 * Shows the selected tank's name and icon once, at Start; this widget does not update them if the
 * selection changes later.
 */
using UnityEngine;

namespace RENLEZA.UI
{
    public class TankWidgetUI : MonoBehaviour
    {
        public UILabel nameLabel;
        public UISprite iconSprite;

	    // Use this for initialization
	    void Start () {
            TankData selectedTank = TankDataManager.instance.selectedTank;

            nameLabel.text = selectedTank.tankName;
            // The sprite is chosen by the icon object's name, so the atlas needs a sprite with
            // that name.
            iconSprite.spriteName = selectedTank.tankIcon.name;
	    }
    }
}
