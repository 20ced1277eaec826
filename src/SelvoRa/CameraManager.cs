/*
 * Turns the blur effect on and off and remembers which object first turned it on, so only that
 * object can turn it off again.
 */
using UnityEngine;
using SelvoRa.Misc;
using SuperBlur;

namespace SelvoRa
{
    public class CameraManager : Singleton<CameraManager>
    {
        [SerializeField, Tooltip("The super blur FX.")]
        private SuperBlur.SuperBlur _superBlur = null;

        private Object _superBlurOrigin = null;

        public void SetActiveSuperBlur(bool active, Object origin)
        {
            // While the blur is on, a request to turn it off from any object other than the owner
            // is ignored; for example, A enables it, B enables it (A stays owner), and then B's
            // disable is ignored.
            if (_superBlur.enabled && !active && origin != _superBlurOrigin)
            {
                return;
            }

            _superBlur.enabled = active;

            if (!active)
            {
                _superBlurOrigin = null;

                return;
            }

            if (_superBlurOrigin == null)
            {
                _superBlurOrigin = origin;
            }
        }
    }
}
