using UnityEngine;

namespace SelvoRa
{
    /// <summary>
    /// A Wave class.
    /// </summary>
    [System.Serializable]
    public class Wave
    {
        /// <summary>
        /// The minimum number of circles for this wave.
        /// </summary>
        [SerializeField, Tooltip("The minimum number of circles for this wave.")]
        private int _circleMinimum = 0;
        /// <summary>
        /// The maximum number of circles for this wave.
        /// </summary>
        [SerializeField, Tooltip("The maximum number of circles for this wave.")]
        private int _circleMaximum = 0;
        /// <summary>
        /// The number of corrupted for this wave.
        /// </summary>
        [SerializeField, Tooltip("The number of corrupted for this wave.")]
        private int _corruptedCount = 0;
        /// <summary>
        /// The chance to spawn a corrupted circle for this wave.
        /// </summary>
        [SerializeField, Range(0f, 100f), Tooltip("The chance to spawn a corrupted circle for this wave.")]
        private int _corruptedChance = 100;
        /// <summary>
        /// The number of explosion received for this wave.
        /// </summary>
        [SerializeField, Tooltip("The number of explosion received for this wave.")]
        private int _explosionCount = 0;
        /// <summary>
        /// The number of attractors received for this wave.
        /// </summary>
        [SerializeField, Tooltip("The number of attractors received for this wave.")]
        private int _attractorCount = 0;
        /// <summary>
        /// The number of gravity received for this wave.
        /// </summary>
        [SerializeField, Tooltip("The number of gravity received for this wave.")]
        private int _gravityCount = 0;
        /// <summary>
        /// The number of point received for this wave.
        /// </summary>
        [SerializeField, Tooltip("The number of point received for this wave.")]
        private int _pointCount = 0;
        /// <summary>
        /// The number of deflectors received for this wave.
        /// </summary>
        [SerializeField, Tooltip("The number of deflectors received for this wave.")]
        private int _deflectorCount = 0;

        /// <summary>
        /// Nothing here checks that the minimum is no greater than the maximum.
        /// </summary>
        public int CircleMinimum => _circleMinimum;
        public int CircleMaximum => _circleMaximum;
        public int CorruptedCount => _corruptedCount;
        public int CorruptedChance => _corruptedChance;
        public int ExplosionCount => _explosionCount;
        public int AttractorCount => _attractorCount;
        public int GravityCount => _gravityCount;
        public int PointCount => _pointCount;
        public int DeflectorCount => _deflectorCount;
    }
}
