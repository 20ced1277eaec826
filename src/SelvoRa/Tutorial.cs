/*
 * Records which tutorials have been watched as one bitmask and saves it in PlayerPrefs under the
 * "Tutorial" key; Initialize loads the saved mask and Watched adds a tutorial to it and saves
 * again.
 */
using UnityEngine;

namespace SelvoRa
{
    public static class Tutorial
    {
        /// <summary>
        /// A Type enum.
        /// </summary>
        [System.Flags]
        public enum Type
        {
            /// <summary>
            /// None.
            /// </summary>
            None = 0,
            /// <summary>
            /// Explosion.
            /// </summary>
            Explosion = 1 << 0,
            /// <summary>
            /// Attractor.
            /// </summary>
            Attractor = 1 << 1,
            /// <summary>
            /// Gravity.
            /// </summary>
            Gravity = 1 << 2,
            /// <summary>
            /// Point.
            /// </summary>
            Point = 1 << 3,
            /// <summary>
            /// Every member is its own bit, so any set of tutorials fits in one int: Explosion with
            /// Gravity is 1 | 4 = 5, and Deflector alone is 16.
            /// </summary>
            Deflector = 1 << 4,
        }

        private static Type _tutorials;

        public static Type Tutorials => _tutorials;

        public static void Initialize()
        {
            if (PlayerPrefs.HasKey("Tutorial"))
            {
                // The saved int is cast straight back to the flags type, so every saved bit comes
                // back as it was.
                _tutorials = (Type)PlayerPrefs.GetInt("Tutorial", 0);
            }
            else
            {
                _tutorials = Type.None;
            }
        }

        public static void Watched(Type tutorial)
        {
            // OR sets the new bit and keeps the others, so watching a tutorial a second time
            // leaves the mask as it was.
            _tutorials |= tutorial;
            PlayerPrefs.SetInt("Tutorial", (int)_tutorials);
        }
    }
}
