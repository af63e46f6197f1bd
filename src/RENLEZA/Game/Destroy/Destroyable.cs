using UnityEngine;

namespace RENLEZA.Game.Destroy
{
	/// <summary>
	/// Базовый класс для всего, что можно разрушать (игрок, враг, здание, препятствие и т. п.)
	/// </summary>
	public class Destroyable : MonoBehaviour
	{
		#region Events & Inner types
		public delegate void Damaged(int attacker);
		public event Damaged OnDamaged;

		public delegate void Dead(int attacker);
		public event Dead OnDead;

		public delegate void DestroyableEvent();
		public event DestroyableEvent OnBorn;
		public event DestroyableEvent OnHealed;
		public event DestroyableEvent OnHealthChanged;
		public event DestroyableEvent OnMaxHealthChanged;
		#endregion

		#region Public variables
		float _hpCurrent;
		public float HpCurrent
		{
			get { return _hpCurrent; }
			private set
			{
				_hpCurrent = value;
				if ( OnHealthChanged != null )
					OnHealthChanged();
			}
		}

		public float _hpMax;
		public float HpMax
		{
			get { return _hpMax; }
			private set
			{
				_hpMax = value;
				if ( OnMaxHealthChanged != null )
					OnMaxHealthChanged();
			}
		}

		[Range( 0.0f, 1.0f )]
		public float reflection;

		public Transform explosion;
		public AudioClip explosionClip;
        #endregion

		#region Private variables
		bool _isAlive = true;
		#endregion

		/// <summary>
		/// Starts at full health, so HpMax must already be set from the inspector before Awake.
		/// </summary>
		protected virtual void Awake()
		{
			HpCurrent = HpMax;
		}

		protected virtual void Start()
		{
			if ( OnBorn != null )
				OnBorn();
		}

		///<summary>
		/// Уничтожение объекта
		/// </summary>
		protected virtual void OnDestroy()
		{
			// Skipped while a level is loading or after a normal death, so the explosion and
			// OnDead fire only once per object.
			if ( !Application.isLoadingLevel && _isAlive )
			{
				// проигрываем взрыв
				explosion.parent = null;
				explosion.gameObject.SetActive( true );
				if ( MyUserSettings.SoundEnabled )
					explosion.GetComponent<AudioSource>().PlayOneShot( explosionClip,
						MyUserSettings.SoundVolume );

				// Эвент, объект убит
				_isAlive = false;
				if ( OnDead != null )
					OnDead( 0 );
			}
		}

		protected virtual void OnApplicationQuit()
		{
			_isAlive = false;
		}

		/// <summary>
		/// Нанесение урона объекту
		/// </summary>
		/// <param name="damage">Урон (в HP)</param>
		/// <param name="attacker">Атакующий</param>
		public virtual void TakeDamage( float damage, int attacker )
		{
			if ( _isAlive )
			{
				// No lower clamp, so health can go negative; listeners see that value.
				HpCurrent -= damage;

				if ( OnDamaged != null )
					OnDamaged( attacker );

				// OnDead fires before Die, while the object and its health value still exist.
				if ( HpCurrent <= 0 )
				{
					// Эвент, объект убит
					if ( OnDead != null )
						OnDead( attacker );

					Die();
				}
			}
		}

		/// <summary>
		/// Лечение объекта
		/// </summary>
		/// <param name="value">Значение лечения (в HP)</param>
		public virtual void TakeHealing( float value )
		{
			// Clamping between the current value and HpMax means a negative value never lowers
			// health, and healing never goes past the maximum.
			HpCurrent = Mathf.Clamp( HpCurrent + value, HpCurrent, HpMax );
            if (OnHealed != null)
                OnHealed();
		}

		/// <summary>
		/// Лечение игрока с повышением максимального (!) запаса HP
		/// </summary>
		/// <param name="value">Значение лечения (в HP)</param>
		public virtual void TakeHealingAndBoostMaxHp( float value )
		{
			if (value < 0)
			{
				Debug.LogError( "Cannot buff hp for negative value" );
				value = 0;
			}

			// The maximum is raised only as far as needed, e.g. hp 3 of max 4 plus 2 raises max to
			// 5, then healing fills to 5.
			if ( HpCurrent + value > HpMax )
				HpMax = HpCurrent + value;

			TakeHealing( value );
		}

        /// <summary>
        /// Устанавливает максимальное значение для HP игрока.
        /// В случае успеха - выставляет такое же текущее значение HP
        /// </summary>
        /// <param name="value">Новый максимум HP</param>
        public virtual void SetMaxHP( float value )
        {
            // Zero or negative values are ignored, leaving both maximum and current health
            // unchanged.
            if ( value > 0 )
            {
                HpMax = value;
                HpCurrent = HpMax;
            }
        }

		/// <summary>
		/// Удаление объекта
		/// </summary>
		void Die()
		{
			// Во время выхода из игры OnDestroy() реагирует некорректно.
			// Здесь проверяется, было ли удаление объекта по неигровым причинам.
			if ( !_isAlive )
				return;

			// Пускаем взрыв и удаляем объект
			transform.parent = null;
			// Detached first so the explosion outlives the destroyed object.
			explosion.parent = null;
			explosion.gameObject.SetActive( true );
			if ( MyUserSettings.SoundEnabled )
				explosion.GetComponent<AudioSource>().PlayOneShot( explosionClip,
					MyUserSettings.SoundVolume );
			_isAlive = false;
			Destroy( gameObject );
		}
	}
}
