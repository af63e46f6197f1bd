using UnityEngine;
using RENLEZA.Game;

namespace RENLEZA.UI.Game
{
	public class ShotButton : Button
	{
		// Обработка события нажатия на кнопку (стрелять)
		public override void Action()
		{
			base.Action();
			// Runs after the base button handling.
			PlayerControls.Instance.Shot();
		}
	}
}
