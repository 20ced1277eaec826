/*
 * Keeps a fixed pool of Attractor instances, sized by the attractor maximum, and gives them all
 * one generated sprite. Start must create the pool before GenerateSprite, because GenerateSprite
 * walks the pool. Equip takes one instance out as the equipped one and Unequip puts it back.
 * Supply raises a stock count, clamps it and reports it through OnSupplyChanged.
 */
using SelvoRa.Misc;
using SelvoRa.Properties;
using UnityEngine;

namespace SelvoRa.Effects
{

    public class AttractorManager : AEffectManager<AttractorManager, Attractor>
    {
        private Texture2D _spriteTexture;
        private Sprite _sprite;

        private readonly float SPRITE_SIZE_FACTOR = 1.05f;

        private void Start()
        {
            // Supply clamps against this same property, so the ceiling reported through
            // OnSupplyChanged always matches the clamp.
            _maximum = PropertiesManager.Instance.GameProperties.AttractorsCountMax;

            _pool = new Pool<Attractor>();
            int attractorsMax = PropertiesManager.Instance.GameProperties.AttractorsCountMax;
            _pool.Generate(_prefab, attractorsMax);

            GenerateSprite();
        }

        private void GenerateSprite()
        {
            // The 100 matches Sprite.Create's default of 100 pixels per unit, so the sprite spans
            // the diameter plus 5%. For example, radius 0.5 gives 0.5*2*100*1.05 = 105 pixels, and
            // the int cast below drops any fraction.
            float max = PropertiesManager.Instance.GameProperties.AttractorRadius * 2 * 100 * SPRITE_SIZE_FACTOR;

            _spriteTexture = new Texture2D((int)max, (int)max);

            _sprite = Sprite.Create(_spriteTexture, new Rect(0, 0, _spriteTexture.width, _spriteTexture.height), new Vector2(0.5f, 0.5f));
            _sprite.name = "Attractor";

            for (int i = 0; i < _pool.Length; i++)
            {
                _pool[i].SetSprite(_sprite);
                _pool[i].SetMaterialPropertyBlock();
            }
        }

        public override void Equip()
        {
            if (_pool == null || _pool.Length == 0)
            {
                return;
            }

            // If Get returns null, _equiped stays null and a later Unequip does nothing.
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
            // For example, stock 3 with a wave adding 4 and a maximum of 5 gives min(7, 5) = 5.
            int count = _count + wave.AttractorCount;
            _count = Mathf.Min(count, PropertiesManager.Instance.GameProperties.AttractorsCountMax);

            if (OnSupplyChanged != null)
            {
                OnSupplyChanged(_count, _maximum);
            }
        }

        public override void Clean()
        {
            // Unequip releases the equipped instance and sets _equiped to null before the pool is
            // cleaned, so _equiped no longer refers to a pooled instance.
            Unequip();
            _pool.Clean();
        }

        public override void ReleaseFromPool(Attractor effect)
        {
            _pool.Release(effect);
        }

    }

}
