/*
 * Keeps the gravity effect's stock. It holds a pool of two instances and the equipped instance,
 * and tracks a charge count capped at GravityCountMax. Supply adds the wave's gravity count and
 * notifies subscribers, and Clean unequips and empties the pool.
 */
using SelvoRa.Properties;
using SelvoRa.Misc;
using UnityEngine;

namespace SelvoRa.Effects
{
    public class GravityManager : AEffectManager<GravityManager, Gravity>
    {
        #region AEffectManager
        private void Start()
        {
            _maximum = Singleton<PropertiesManager>.Instance.GameProperties.GravityCountMax;

            _pool = new Pool<Gravity>();
            // Two instances let one stay equipped while a released one is still applying gravity.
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
            int count = _count + wave.GravityCount;
            // Charges above the maximum are lost; for example, 2 held, 3 supplied and a maximum of
            // 4 gives 4.
            _count = Mathf.Min(count, Singleton<PropertiesManager>.Instance.GameProperties.GravityCountMax);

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

        public override void ReleaseFromPool(Gravity effect)
        {
            _pool.Release(effect);
        }
        #endregion
    }
}
