using UnityEngine;

namespace SelvoRa.Misc
{
    /// <summary>
    /// A value that goes from one float to another over a duration from a start time.
    /// </summary>
    public struct AnimatedFloat
    {
        private float _from;
        private float _to;
        private float _duration;
        private float _startTime;

        /// <summary>
        /// The share of the duration passed at the last Lerp, from 0 to 1.
        /// </summary>
        public float Progress { get; private set; }

        /// <summary>
        /// Restarts the animation with Progress at 0.
        /// </summary>
        public void Initialize(float from, float to, float duration, float startTime)
        {
            _from = from;
            _to = to;
            _duration = duration;
            _startTime = startTime;
            Progress = 0f;
        }

        /// <summary>
        /// Sets Progress to the share of the duration passed at time and returns the value at that
        /// share.
        /// </summary>
        public float Lerp(float time)
        {
            Progress = Mathf.Clamp01((time - _startTime) / _duration);

            return Mathf.Lerp(_from, _to, Progress);
        }
    }
}
