/*
 * Manages regular and corrupted circles through two pools, sized from game properties at Start.
 * Each pool shares one sprite that is built at run time. Spawn(Wave) draws a circle count within
 * the wave's range, then rolls each corrupted slot against the wave's percentage chance. Removed
 * returns a circle to its own pool and ends the wave with true once no regular circle is taken
 * from the pool.
 */
using SelvoRa.Colors;
using SelvoRa.Properties;
using SelvoRa.Misc;
using UnityEngine;

namespace SelvoRa
{

    public class CircleManager : Singleton<CircleManager>
    {
        [SerializeField, Tooltip("Circle prefab.")]
        private Circle _circlePrefab = null;
        [SerializeField, Tooltip("Corrupted prefab.")]
        private Circle _corruptedPrefab = null;

        private Pool<Circle> _circlePool = null;
        /// <summary>
        /// Both GenerateSprite calls overwrite these fields, so after Start they hold the corrupted
        /// texture and sprite.
        /// </summary>
        private Texture2D _spriteTexture = null;
        private Sprite _sprite = null;

        private Pool<Circle> _corruptedPool = null;

        /// <summary>
        /// Makes the texture 5% larger than the circle's diameter.
        /// </summary>
        private readonly float SPRITE_SIZE_FACTOR = 1.05f;

        #region MonoBehaviour
        private void Start()
        {
            _circlePool = new Pool<Circle>();
            _circlePool.Generate(_circlePrefab, Singleton<PropertiesManager>.Instance.GameProperties.CircleCountMax);
            _corruptedPool = new Pool<Circle>();
            _corruptedPool.Generate(_corruptedPrefab, Singleton<PropertiesManager>.Instance.GameProperties.CorruptedCountMax);

            GenerateSprite(_circlePool, Singleton<PropertiesManager>.Instance.GameProperties.CircleRadius, false);
            GenerateSprite(_corruptedPool, Singleton<PropertiesManager>.Instance.GameProperties.CorruptedRadius, true);
        }
        #endregion

        #region Getter/Setter
        /// <summary>
        /// Counts only regular circles taken from the pool; corrupted ones are not included.
        /// </summary>
        public int SpawnedCircles
        {
            get { return _circlePool.Length - _circlePool.Available; }
        }

        public Vector2 RandomDirection
        {
            // If insideUnitCircle returns the zero vector, normalizing it gives zero as well.
            get { return Random.insideUnitCircle.normalized; }
        }

        public float RandomReflectionAngle
        {
            get
            {
                // Abs keeps the range symmetric even when the property is negative; for example,
                // -15 or 15 both give an angle between -15 and 15.
                float max = Mathf.Abs(Singleton<PropertiesManager>.Instance.GameProperties.BounceAngleVariation);
                float min = -max;

                return Random.Range(min, max);
            }
        }
        #endregion

        private void GenerateSprite(Pool<Circle> pool, float radius, bool corrupted)
        {
            // Converts world size to pixels at 100 per unit, which is Sprite.Create's default
            // pixelsPerUnit; for example, radius 0.5 gives 0.5 × 2 × 100 × 1.05 = 105 pixels, and
            // the int cast truncates any fraction.
            float SIZE = radius * 2.0f * 100.0f * SPRITE_SIZE_FACTOR;
            _spriteTexture = new Texture2D((int)SIZE, (int)SIZE);
            _sprite = Sprite.Create(_spriteTexture, new Rect(0, 0, _spriteTexture.width, _spriteTexture.height), new Vector2(0.5f, 0.5f));
            _sprite.name = corrupted ? "Corrupted" : "Circle";

            for (int i = 0; i < pool.Length; ++i)
            {
                pool[i].SetSprite(_sprite);

                // Only regular circles get SetColor; corrupted ones keep their prefab color.
                if (!corrupted)
                {
                    pool[i].SetColor();
                }
            }
        }

        public void Spawn(Wave wave)
        {
            int count = 0;

            // When the minimum equals the maximum there is nothing to draw, so the count is taken
            // as is.
            if (wave.CircleMinimum == wave.CircleMaximum)
            {
                count = wave.CircleMinimum;
            }
            else
            {
                // The int overload of Random.Range excludes its maximum, hence the + 1 that lets
                // CircleMaximum itself be drawn.
                count = Random.Range(wave.CircleMinimum, wave.CircleMaximum + 1);
            }

            Spawn(count, _circlePool, false, 0);
            // CorruptedCount is a number of attempts; each one succeeds with CorruptedChance
            // percent.
            Spawn(wave.CorruptedCount, _corruptedPool, true, wave.CorruptedChance);
        }

        private void Spawn(int count, Pool<Circle> pool, bool corrupted, int corruptedChance)
        {
            // The error is only logged and the loop still runs, so each extra Get beyond the pool
            // size logs its own error.
            if (count > pool.Length)
            {
                Debug.LogError("You can't spawn more object then the ones available.");
            }

            for (int i = 0; i < count; ++i)
            {
                if (corrupted)
                {
                    // Draws 0 to 99 and keeps a value below the chance; for example, 30 keeps 30
                    // of 100 outcomes, 0 never spawns, and 100 or more always spawns.
                    int value = Random.Range(0, 100);

                    if (value >= corruptedChance)
                    {
                        continue;
                    }
                }

                // The circle is not used further here; taking it from the pool is all this method
                // does with it.
                Circle circle = pool.Get();

                if (circle == null)
                {
                    Debug.LogError("No " + (corrupted ? "corrupted" : "circle") + " one available.");
                }
            }
        }

        public void Removed(Circle circle)
        {
            if (circle.Corrupted)
            {
                _corruptedPool.Release(circle);
            }
            else
            {
                _circlePool.Release(circle);
            }

            // Runs after either kind is released, so removing a corrupted circle when no regular
            // circle is out also calls EndWave(true).
            if (_circlePool.Length - _circlePool.Available <= 0)
            {
                Singleton<GameManager>.Instance.EndWave(true);
            }
        }

        public void Clean()
        {
            _circlePool.Clean();
            _corruptedPool.Clean();
        }
    }
}
