namespace SelvoRa.Effects
{
	using UnityEngine;

	public abstract class AEffect : MonoBehaviour
	{
		#region PROPERTIES

		/// <summary> Indicates if this effect is selected. </summary>
		public bool IsSelected
		{
			get { return _isSelected; }
			// Select or Unselect runs on every assignment, even when the value does not change.
			set
			{
				_isSelected = value;

				if (_isSelected)
				{
					this.Select();
				}
				else
				{
					this.Unselect();
				}
			}
		}

		/// <summary> Indicates if this effect is spawned. </summary>
		public bool IsSpawned
		{
			get { return _isSpawned; }
		}

		/// <summary> Indicates if this effect is turning off. </summary>
		public bool IsDying
		{
			get { return _isDying; }
		}

		/// <summary> Indicates if this effect has been selected. </summary>
		protected bool _isSelected;

		/// <summary> Indicates if this effect spawned. </summary>
		protected bool _isSpawned;

		/// <summary> Indicates is the effect is turning off. </summary>
		protected bool _isDying;

		#endregion

		#region METHODS

		public abstract void Spawn(Vector2 position);
		protected abstract void Die();
		protected abstract void Deactivate();
		protected abstract void Restart();
		protected abstract void Select();
		protected abstract void Unselect();

		/// <summary>
		/// Carries the current count and its maximum to supply listeners.
		/// </summary>
		public delegate void SupplyEvent(int count, int maximum);
		public abstract void RegisterSupplyChangedEvent(SupplyEvent function, out int count, out int maximum);

		/// <summary>
		/// Requires an EventSystem in the scene. The mouse press is checked first, so most frames
		/// stop before the interface checks.
		/// </summary>
		protected bool CanSpawn()
		{
			// Check for mouse clicks.
			if (!Input.GetMouseButtonDown(0))
			{
				return false;
			}

			// Prevent spawning above current spawned items.
			if (_isSpawned)
			{
				return false;
			}

			// Prevent touching an spawning effect above user interface.
			if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
			{
				return false;
			}

			// Prevent touching an spawning effect above user interface.
			if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touches[0].fingerId))
			{
				return false;
			}

			// No reason to not spawn! Let's spawn!
			return true;
		}

		#endregion
	}
}
