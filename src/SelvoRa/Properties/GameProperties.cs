using System.Collections.Generic;
using UnityEngine;

namespace SelvoRa.Properties
{
    /// <summary>
    /// The game's tuning: circles, the five effects and the waves.
    /// </summary>
    [System.Serializable]
    public class GameProperties
    {
        [Header("Circles")]
        [SerializeField, Tooltip("The speed of the circles, in units per second.")]
        private float _circleSpeed;
        [SerializeField, Tooltip("The radius of a circle.")]
        private float _circleRadius;
        [SerializeField, Tooltip("The most circles in play at once.")]
        private int _circleCountMax;
        [SerializeField, Tooltip("The most corrupted circles in play at once.")]
        private int _corruptedCountMax;
        [SerializeField, Tooltip("The radius of a corrupted circle.")]
        private float _corruptedRadius;
        [SerializeField, Tooltip("The most a bounce turns away from the clean reflection, in degrees.")]
        private float _bounceAngleVariation;

        [Header("Explosion")]
        [SerializeField, Tooltip("The radius of an explosion.")]
        private float _explosionRadius;
        [SerializeField, Tooltip("The time an explosion takes to grow.")]
        private float _explosionSpawnTime;
        [SerializeField, Tooltip("The time an explosion stays at full size.")]
        private float _explosionLifeTime;
        [SerializeField, Tooltip("The time an explosion takes to shrink.")]
        private float _explosionDeathTime;
        [SerializeField, Tooltip("The most explosions held.")]
        private int _explosionCountMax;

        [Header("Attractor")]
        [SerializeField, Tooltip("The radius of an attractor.")]
        private float _attractorRadius;
        [SerializeField, Tooltip("The time an attractor takes to grow.")]
        private float _attractorSpawnTime;
        [SerializeField, Tooltip("The time an attractor stays at full size.")]
        private float _attractorLifeTime;
        [SerializeField, Tooltip("The time an attractor takes to shrink.")]
        private float _attractorDeathTime;
        [SerializeField, Tooltip("The most attractors held.")]
        private int _attractorsCountMax;
        [SerializeField, Tooltip("The strength of the pull.")]
        private float _attractorStrength;
        [SerializeField, Tooltip("The pull by closeness, from the rim (0) to the centre (1).")]
        private AnimationCurve _attractorStrengthCurve = new AnimationCurve();

        [Header("Deflector")]
        [SerializeField, Tooltip("The radius of a deflector.")]
        private float _deflectorRadius;
        [SerializeField, Tooltip("The time a deflector takes to grow.")]
        private float _deflectorSpawnTime;
        [SerializeField, Tooltip("The time a deflector stays at full size.")]
        private float _deflectorLifeTime;
        [SerializeField, Tooltip("The time a deflector takes to shrink.")]
        private float _deflectorDeathTime;
        [SerializeField, Tooltip("The most deflectors held.")]
        private int _deflectorCountMax;
        [SerializeField, Tooltip("The strength of the push.")]
        private float _deflectorStrength;
        [SerializeField, Tooltip("The push by closeness, from the rim (0) to the centre (1).")]
        private AnimationCurve _deflectorStrengthCurve = new AnimationCurve();

        [Header("Gravity")]
        [SerializeField, Tooltip("The strength of the gravity.")]
        private float _gravityStrength;
        [SerializeField, Tooltip("The time a gravity lasts.")]
        private float _gravityLifeTime;
        [SerializeField, Tooltip("The most gravities held.")]
        private int _gravityCountMax;

        [Header("Point")]
        [SerializeField, Tooltip("The most points held.")]
        private int _pointCountMax;

        [Header("Waves")]
        [SerializeField, Tooltip("The waves, in the order they are played; the last one repeats.")]
        private List<Wave> _waves = new List<Wave>();
        [SerializeField, Tooltip("The wave given after a rewarded video.")]
        private Wave _bonusWave = new Wave();

        public float CircleSpeed => _circleSpeed;
        public float CircleRadius => _circleRadius;
        public int CircleCountMax => _circleCountMax;
        public int CorruptedCountMax => _corruptedCountMax;
        public float CorruptedRadius => _corruptedRadius;
        public float BounceAngleVariation => _bounceAngleVariation;
        public float ExplosionRadius => _explosionRadius;
        public float ExplosionSpawnTime => _explosionSpawnTime;
        public float ExplosionLifeTime => _explosionLifeTime;
        public float ExplosionDeathTime => _explosionDeathTime;
        public int ExplosionCountMax => _explosionCountMax;
        public float AttractorRadius => _attractorRadius;
        public float AttractorSpawnTime => _attractorSpawnTime;
        public float AttractorLifeTime => _attractorLifeTime;
        public float AttractorDeathTime => _attractorDeathTime;
        public int AttractorsCountMax => _attractorsCountMax;
        public float AttractorStrength => _attractorStrength;
        public AnimationCurve AttractorStrengthCurve => _attractorStrengthCurve;
        public float DeflectorRadius => _deflectorRadius;
        public float DeflectorSpawnTime => _deflectorSpawnTime;
        public float DeflectorLifeTime => _deflectorLifeTime;
        public float DeflectorDeathTime => _deflectorDeathTime;
        public int DeflectorCountMax => _deflectorCountMax;
        public float DeflectorStrength => _deflectorStrength;
        public AnimationCurve DeflectorStrengthCurve => _deflectorStrengthCurve;
        public float GravityStrength => _gravityStrength;
        public float GravityLifeTime => _gravityLifeTime;
        public int GravityCountMax => _gravityCountMax;
        public int PointCountMax => _pointCountMax;
        public List<Wave> Waves => _waves;
        public Wave BonusWave => _bonusWave;
    }
}
