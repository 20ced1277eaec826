/*
 * A point effect that explodes the circle under the pointer. While CanSpawn holds, Update calls
 * Spawn. Spawn looks for a collider within 0.275 world units of the pointer and explodes it if it
 * is a Circle. The equipped instance then equips a fresh one, uses up a charge and returns to the
 * pool. The return to the pool is also where the game may be judged lost.
 */
using SelvoRa.Properties;
using SelvoRa.Misc;
using SelvoRa.Colors;
using UnityEngine;

namespace SelvoRa.Effects
{
    public class Point : AEffect
    {
        [SerializeField, Tooltip("The layer mask applied for the raycast. Should be the circles.")]
        private LayerMask _layerMask = ~0;

        #region MonoBehaviour
        private void Update()
        {
            if (CanSpawn() && Singleton<PointManager>.Instance.Spawned <= 1)
            {
                Spawn(Vector2.zero);
            }
        }
        #endregion

        #region AEffect
        public override void Spawn(Vector2 position)
        {
            float radius = 0.275f;
            Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // OverlapCircle returns a single collider, so only one circle is hit even when several
            // overlap the point.
            Collider2D collider = Physics2D.OverlapCircle(point, radius, _layerMask);

            if (collider != null)
            {
                Circle circle = collider.transform.GetComponent<Circle>();

                if (circle != null)
                {
                    circle.Explode(false);
                }
            }

            // A circle under the pointer is exploded even when this is not the equipped instance;
            // only the equipped one uses up a charge.
            if (this == Singleton<PointManager>.Instance.Equiped)
            {
                _isDying = true;
                _isSpawned = true;

                // Count must drop before Deactivate, because the loss check there reads it.
                Singleton<PointManager>.Instance.Equip();
                Singleton<PointManager>.Instance.Count--;

                Deactivate();
            }
        }

        protected override void Die() {}

        protected override void Deactivate()
        {
            Singleton<PointManager>.Instance.ReleaseFromPool(this);

            // Asks about a loss only when no point charge is left, at least one regular circle is
            // still out, PointManager.Spawned is at most zero and ExplosionManager.Spawned is
            // zero.
            if (Singleton<PointManager>.Instance.Count == 0
                && Singleton<CircleManager>.Instance.SpawnedCircles >= 1
                && Singleton<PointManager>.Instance.Spawned <= 0
                && Singleton<ExplosionManager>.Instance.Spawned == 0)
            {
                Singleton<GameManager>.Instance.IsTheGameLost();
            }
        }

        /// <summary>
        /// Clears the flags as the instance goes back to the pool, so it starts fresh when taken
        /// again.
        /// </summary>
        private void OnDisable()
        {
            Restart();
        }

        protected override void Restart()
        {
            _isSpawned = false;
            _isDying = false;
            _isSelected = false;
        }

        protected override void Select()
        {
            // The point tutorial triggers only while its flag bit is clear.
            if ((Tutorial.Tutorials & Tutorial.Type.Point) == 0)
            {
                Singleton<GameManager>.Instance.TriggerTutorial(Tutorial.Type.Point);
            }

            Singleton<PointManager>.Instance.Equip();
        }

        protected override void Unselect()
        {
            Singleton<PointManager>.Instance.Unequip();
        }

        public override void RegisterSupplyChangedEvent(SupplyEvent function, out int count, out int maximum)
        {
            Singleton<PointManager>.Instance.OnSupplyChanged += function;
            count = Singleton<PointManager>.Instance.Count;
            maximum = Singleton<PropertiesManager>.Instance.GameProperties.PointCountMax;
        }
        #endregion
    }
}
