/*
 * A Button whose click does nothing beyond the empty base Action.
 */
using UnityEngine;

namespace RENLEZA.UI
{
    public class PauseButton : Button
    {

    }
}
