/*
 * Keeps the point effect's stock. It holds a pool of two instances and the equipped instance, and
 * tracks a charge count capped at PointCountMax. Supply adds the wave's point count and notifies
 * subscribers, and Clean unequips and empties the pool.
 */
using SelvoRa.Properties;
using SelvoRa.Misc;
using SelvoRa.UI;
using UnityEngine;

namespace SelvoRa.Effects
{
    public class PointManager : AEffectManager<PointManager, Point>
    {
        #region AEffectManager
        private void Start()
        {
            _maximum = Singleton<PropertiesManager>.Instance.GameProperties.PointCountMax;

            _pool = new Pool<Point>();
            // Two instances leave room for a fresh equipped one while the one just used is still
            // being released.
            _pool.Generate(_prefab, 2);
        }

        public override void Equip()
        {
            if (_pool == null || _pool.Length == 0)
            {
                return;
            }

            // Get can return null when both instances are out, leaving nothing equipped; Unequip
            // then does nothing.
            _equiped = _pool.Get();

            if (_equiped == null)
            {
                return;
            }
        }

        public override void Unequip()
        {
            if (_equiped == null)
            {
                return;
            }

            _pool.Release(_equiped);

            _equiped = null;
        }

        public override void Supply(Wave wave)
        {
            int count = _count + wave.PointCount;
            // Charges above the maximum are lost; for example, 1 held, 5 supplied and a maximum of
            // 3 gives 3.
            _count = Mathf.Min(count, Singleton<PropertiesManager>.Instance.GameProperties.PointCountMax);

            if (OnSupplyChanged != null)
            {
                OnSupplyChanged(_count, _maximum);
            }
        }

        public override void Clean()
        {
            Unequip();
            _pool.Clean();
        }

        public override void ReleaseFromPool(Point effect)
        {
            _pool.Release(effect);
        }
        #endregion
    }
}
