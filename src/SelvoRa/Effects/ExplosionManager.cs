/*
 * Keeps a pool of Explosion instances and spawns them at given positions with a color and a
 * corrupted flag. GenerateSprite runs after the pool exists and gives every instance the shared
 * sprite, its own order value and a material property block. It also has the same equip, unequip
 * and clamped supply flow as the other effect managers.
 */
using SelvoRa.Misc;
using SelvoRa.Properties;
using UnityEngine;

namespace SelvoRa.Effects
{

    public class ExplosionManager : AEffectManager<ExplosionManager, Explosion>
    {
        private Texture2D _spriteTexture;
        private Sprite _sprite;

        private readonly float SPRITE_SIZE_FACTOR = 1.05f;

        private void Start()
        {
            _maximum = PropertiesManager.Instance.GameProperties.ExplosionCountMax;

            _pool = new Pool<Explosion>();

            // The pool holds more than ExplosionCountMax: it is the sum of the circle, corrupted
            // and explosion maximums. For example, maximums of 10, 5 and 3 give 18 instances.
            int size = PropertiesManager.Instance.GameProperties.CircleCountMax + PropertiesManager.Instance.GameProperties.CorruptedCountMax + PropertiesManager.Instance.GameProperties.ExplosionCountMax;
            _pool.Generate(_prefab, size);

            GenerateSprite();
        }

        private void GenerateSprite()
        {
            // The size is the diameter in pixels at the default 100 per unit, enlarged by 5%. For
            // example, radius 1 gives 210 pixels.
            float max = PropertiesManager.Instance.GameProperties.ExplosionRadius * 2 * 100 * SPRITE_SIZE_FACTOR;

            _spriteTexture = new Texture2D((int)max, (int)max);

            _sprite = Sprite.Create(_spriteTexture, new Rect(0, 0, _spriteTexture.width, _spriteTexture.height), new Vector2(0.5f, 0.5f));
            _sprite.name = "Explosion";

            for (int i = 0; i < _pool.Length; i++)
            {
                _pool[i].SetSprite(_sprite);
                // Each instance gets a distinct negative order: index 0 gets -1, index 1 gets -2,
                // and so on.
                _pool[i].SetOrder(-(i + 1));
                _pool[i].SetMaterialPropertyBlock();
            }
        }

        public void Spawn(Vector2 position, bool corrupted, Color color)
        {
            if (_pool == null || _pool.Length == 0)
            {
                return;
            }

            // When Get returns null, the spawn is dropped silently.
            Explosion explosion = _pool.Get();

            if (explosion != null)
            {
                explosion.Spawn(position, corrupted, color);
            }
        }

        public override void Equip()
        {
            if (_pool == null || _pool.Length == 0)
            {
                return;
            }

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
            // For example, 1 in stock plus 3 from the wave with a maximum of 2 gives 2.
            int count = _count + wave.ExplosionCount;
            _count = Mathf.Min(count, PropertiesManager.Instance.GameProperties.ExplosionCountMax);

            if (OnSupplyChanged != null)
            {
                OnSupplyChanged(_count, _maximum);
            }
        }

        public override void Clean()
        {
            // The equipped explosion goes back and _equiped is cleared before the pool is cleaned.
            Unequip();
            _pool.Clean();
        }

        public override void ReleaseFromPool(Explosion effect)
        {
            _pool.Release(effect);
        }

    }

}
