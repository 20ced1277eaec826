/*
 * Shows and hides a menu at once by setting its CanvasGroup's alpha, input flags and active state,
 * with an optional background blur; it takes no completion callback.
 */
using SelvoRa.Misc;
using UnityEngine;

namespace SelvoRa.UI.Menu
{
    /// <summary>
    /// A DefaultMenu class.
    /// </summary>
    public class DefaultMenu : AMenu
    {
        #region Private members

        /// <summary>
        /// Do we need to blur the background when visible?
        /// </summary>
        [SerializeField, Tooltip("Do we need to blur the background when visible ?")]
        private bool _blurBackground = false;

        #endregion

        protected override void ShowProtected()
        {
            // Blur is turned on before the canvas appears and, in HideProtected, turned off after
            // it is gone.
            if (_blurBackground)
            {
                Singleton<CameraManager>.Instance.SetActiveSuperBlur(true, this);
            }

            _canvasGroup.gameObject.SetActive(true);

            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            _canvasGroup.alpha = 1f;
        }

        protected override void HideProtected()
        {
            // Alpha and input flags are reset before the object is turned off, so it comes back
            // visible only through ShowProtected.
            _canvasGroup.alpha = 0f;

            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;

            _canvasGroup.gameObject.SetActive(false);

            if (_blurBackground)
            {
                Singleton<CameraManager>.Instance.SetActiveSuperBlur(false, this);
            }
        }
    }
}
