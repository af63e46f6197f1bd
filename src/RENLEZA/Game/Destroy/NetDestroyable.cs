using UnityEngine;

namespace RENLEZA.Game.Destroy
{
	/// <summary>
	/// Объект, подходящий для нелокальной игры: тот же Destroyable, но с дополнительными
	/// условиями на разрушение
	/// </summary>
	public class NetDestroyable : Destroyable
	{
		PlayerHost host;

		protected override void Start()
		{
			base.Start();
			// Requires a PlayerHost on the same object; without it Start throws.
			host = GetComponent<PlayerHost>();
			host.OnCatchHealth += host_OnCatchHealth;
        }

		void host_OnCatchHealth( int value )
		{
			TakeHealingAndBoostMaxHp( value );
		}

		public override void TakeDamage( float damage, int attacker )
		{
			base.TakeDamage( damage, attacker );

            // Vibrates on every hit, including hits that arrive after death.
            Vibrate();
		}

        void Vibrate()
        {
            if (VibrationManager.HasVibrator())
                VibrationManager.Vibrate(100);
        }
	}
}
