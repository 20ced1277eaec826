/*
 * Base for singleton managers of one effect type. Each manager has a prefab and a pool of effect
 * instances, tracks the equipped effect, and reports supply changes. Setting Count raises
 * OnSupplyChanged with the new count and the current _maximum, so _maximum must be set first for
 * listeners to see the right limit.
 */
namespace SelvoRa.Effects
{
	using SelvoRa.Misc;
	using UnityEngine;

	public abstract class AEffectManager<T, U> : Singleton<T> where T : MonoBehaviour where U : AEffect
	{
		#region PROPERTIES

		[SerializeField, Tooltip("The effect prefab.")]
		protected U _prefab;

		protected Pool<U> _pool;

		/// <summary> The current equiped effect. </summary>
		protected U _equiped;
		public U Equiped
		{
			get { return _equiped; }
		}

		public AEffect.SupplyEvent OnSupplyChanged;

		/// <summary> The maximum number of spawns. </summary>
		protected int _maximum;

		/// <summary> The number of spawns. </summary>
		protected int _count;
		public int Count
		{
			get
			{
				return _count;
			}
			set
			{
				_count = value;

				// Count can still be set when nothing has subscribed.
				if (OnSupplyChanged != null)
				{
					OnSupplyChanged(_count, _maximum);
				}
			}
		}

		/// <summary>
		/// Counts instances currently out of the pool; for example, a length of 10 with 7 available
		/// gives 3.
		/// </summary>
		public int Spawned
		{
			get
			{
				return _pool.Length - _pool.Available;
			}
		}

		#endregion

		#region METHODS

		public abstract void Equip();
		public abstract void Unequip();
		public abstract void Supply(Wave wave);
		public abstract void Clean();
		public abstract void ReleaseFromPool(U effect);

		#endregion
	}
}
