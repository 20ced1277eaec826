/*
 * A single gravity effect that the player aims with the pointer. While CanSpawn holds, Update
 * places it at the pointer. Until the mouse button is released, its direction follows the pointer,
 * scaled to GravityStrength. On release, a nonzero direction becomes the global Physics2D.gravity.
 * If this was the equipped instance, the manager equips a fresh one and uses up a charge. The
 * applied instance counts up to GravityLifeTime and then goes back to the pool. OnDisable calls
 * Restart, which sets gravity back to zero if this instance had applied it.
 */
using SelvoRa.Properties;
using SelvoRa.Misc;
using SelvoRa.Colors;
using UnityEngine;

namespace SelvoRa.Effects
{
    public class Gravity : AEffect
    {
        [SerializeField, Tooltip("The transform associated to the gravity.")]
        private Transform _transform = null;

        /// <summary>
        /// Set by Spawn and cleared on mouse release, whether the aim was kept or rejected.
        /// </summary>
        private bool _isSpawning = false;
        private float _lifeClock = 0.0f;
        private Vector2 _direction = Vector2.zero;

        #region MonoBehaviour
        private void Update()
        {
            if (CanSpawn() && Singleton<GravityManager>.Instance.Spawned <= 1)
            {
                Spawn(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            }

            UpdateDirection();

            if (_isSpawned)
            {
                // The lifetime clock starts at release, because _isSpawned and _isDying become
                // true together there; with a lifetime of 5, the first frame where the clock
                // reaches 5 releases the effect.
                if (_lifeClock >= Singleton<PropertiesManager>.Instance.GameProperties.GravityLifeTime && _isDying)
                {
                    Deactivate();
                }
                else
                {
                    _lifeClock += Time.deltaTime;
                }
            }
        }

        private void UpdateDirection()
        {
            if (_isSpawning)
            {
                // The cast drops z, leaving the 2D vector from the effect to the pointer in world
                // space.
                _direction = (Vector2)(Camera.main.ScreenToWorldPoint(Input.mousePosition) - _transform.position);
                // If the pointer is exactly on the effect, the normalized vector stays zero and
                // ValidDirection rejects the release.
                _direction = _direction.normalized * Singleton<PropertiesManager>.Instance.GameProperties.GravityStrength;

                if (Input.GetMouseButtonUp(0))
                {
                    if (!ValidDirection())
                    {
                        _isSpawning = false;

                        return;
                    }

                    _isSpawning = false;
                    _isDying = true;
                    _isSpawned = true;

                    // This sets the global 2D gravity for every rigidbody, so the most recent
                    // release wins.
                    Physics2D.gravity = _direction;

                    // Equip takes a new instance from the pool, so this one stays out, applying
                    // gravity, until its lifetime ends.
                    if (this == Singleton<GravityManager>.Instance.Equiped)
                    {
                        Singleton<GravityManager>.Instance.Equip();
                        Singleton<GravityManager>.Instance.Count--;
                    }
                }
            }
        }

        private bool ValidDirection()
        {
            if (_direction == Vector2.zero)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region AEffect
        public override void Spawn(Vector2 position)
        {
            _transform.position = position;
            _isSpawning = true;
        }

        protected override void Die() {}

        protected override void Deactivate()
        {
            Singleton<GravityManager>.Instance.ReleaseFromPool(this);
        }

        private void OnDisable()
        {
            Restart();
        }

        protected override void Restart()
        {
            if (_isSpawned && _isDying)
            {
                // Sets global gravity back to zero only when this instance had applied a
                // direction.
                Physics2D.gravity = Vector2.zero;
            }

            _isSpawning = false;
            _isSpawned = false;
            _isDying = false;
            _isSelected = false;
            _lifeClock = 0.0f;
            _direction = Vector2.zero;
        }

        protected override void Select()
        {
            // Tutorials is a flag set; the gravity tutorial triggers only while its bit is clear.
            if ((Tutorial.Tutorials & Tutorial.Type.Gravity) == 0)
            {
                Singleton<GameManager>.Instance.TriggerTutorial(Tutorial.Type.Gravity);
            }

            Singleton<GravityManager>.Instance.Equip();
        }

        protected override void Unselect()
        {
            Singleton<GravityManager>.Instance.Unequip();
        }

        /// <summary>
        /// Subscribes the caller to supply changes and returns the current count and maximum so it
        /// can draw its first state.
        /// </summary>
        public override void RegisterSupplyChangedEvent(SupplyEvent function, out int count, out int maximum)
        {
            Singleton<GravityManager>.Instance.OnSupplyChanged += function;
            count = Singleton<GravityManager>.Instance.Count;
            maximum = Singleton<PropertiesManager>.Instance.GameProperties.GravityCountMax;
        }
        #endregion
    }
}
