using UnityEngine;

namespace SelvoRa.Misc
{
    /// <summary>
    /// Gives every script access to the one component of type T in the scene. Instance is set when
    /// that component awakes, so it is valid from the first Start on.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        /// <summary>
        /// The one in the scene.
        /// </summary>
        public static T Instance { get; private set; }

        #region MonoBehaviour
        protected virtual void Awake()
        {
            Instance = this as T;
        }
        #endregion
    }
}
