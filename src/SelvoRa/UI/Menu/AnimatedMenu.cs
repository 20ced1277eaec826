/*
 * Shows and hides a menu by setting "Show" and "Hide" animator triggers and can run one callback
 * after each finishes. Show(delegate) and Hide(delegate) store the callback and raise _delegate,
 * so the protected methods know the call came with one. OnShown and OnHidden each run the stored
 * callback once and clear it. OnHidden also turns off the canvas object and the background blur.
 */
using UnityEngine;
using SelvoRa.Misc;

namespace SelvoRa.UI.Menu
{
    /// <summary>
    /// An AnimatedMenu class.
    /// </summary>
    public class AnimatedMenu : AMenu
    {
        #region Delegates

        /// <summary>
        /// A ShownDelegateEvent delegate.
        /// </summary>
        public delegate void ShownDelegateEvent();
        /// <summary>
        /// A HiddenDelegateEvent delegate.
        /// </summary>
        public delegate void HiddenDelegateEvent();

        #endregion

        #region Private members

        /// <summary>
        /// The animator used for the animation.
        /// </summary>
        [SerializeField, Tooltip("The animator used for the animation.")]
        private Animator _animator = null;
        /// <summary>
        /// Do we need to blur the background when visible?
        /// </summary>
        [SerializeField, Tooltip("Do we need to blur the background when visible ?")]
        private bool _blurBackground = false;

        /// <summary>
        /// Each slot holds one pending callback; a later Show or Hide with a non-null callback
        /// replaces it.
        /// </summary>
        private ShownDelegateEvent _onShownDelegate = null;
        private HiddenDelegateEvent _onHiddenDelegate = null;
        /// <summary>
        /// True only between a delegate overload and the protected method it leads to, which resets
        /// it right away.
        /// </summary>
        private bool _delegate = false;
        #endregion

        #region Public Methods

        /// <summary>
        /// Show the current menu.
        /// </summary>
        /// <param name="onShownDelegate">A delegate to call when show is complete.</param>
        public void Show(ShownDelegateEvent onShownDelegate)
        {
            // A null argument keeps any callback already stored, because _delegate is still raised
            // below.
            if (onShownDelegate != null)
            {
                _onShownDelegate = onShownDelegate;
            }

            _delegate = true;

            Show();
        }

        /// <summary>
        /// Hide the current menu.
        /// </summary>
        /// <param name="onHiddenDelegate">A delegate to call when hide is complete.</param>
        public void Hide(HiddenDelegateEvent onHiddenDelegate)
        {
            if (onHiddenDelegate != null)
            {
                _onHiddenDelegate = onHiddenDelegate;
            }

            _delegate = true;

            Hide();
        }

        protected override void ShowProtected()
        {
            // A plain Show() drops a callback left over from an earlier Show(delegate), so it
            // cannot run after this show.
            if (_delegate == false && _onShownDelegate != null)
            {
                _onShownDelegate = null;
            }
            _delegate = false;

            // Blur starts here, before the animation, and ends only in OnHidden, so it stays on
            // for the whole hide animation.
            if (_blurBackground)
            {
                Singleton<CameraManager>.Instance.SetActiveSuperBlur(true, this);
            }

            // OnHidden turns this object off, so it has to be turned on again before the animator
            // can play "Show".
            if (_canvasGroup.gameObject.activeSelf == false)
            {
                _canvasGroup.gameObject.SetActive(true);
            }

            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;

            // Clearing the opposite trigger first stops a "Hide" still pending from firing right
            // after "Show".
            _animator.ResetTrigger("Hide");
            _animator.SetTrigger("Show");
        }

        protected override void HideProtected()
        {
            // As in ShowProtected, a plain Hide() drops a callback stored earlier.
            if (_delegate == false && _onHiddenDelegate != null)
            {
                _onHiddenDelegate = null;
            }
            _delegate = false;

            // When the menu's own object is inactive, the method returns here, with the triggers
            // and canvas flags left as they are.
            if (gameObject.activeSelf == false)
            {
                return;
            }

            _animator.ResetTrigger("Show");
            _animator.SetTrigger("Hide");

            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
        }
        #endregion

        #region Fade Callback

        /// <summary>
        /// Runs the stored callback at most once, since it is cleared after the call.
        /// </summary>
        private void OnShown()
        {
            if (_onShownDelegate != null)
            {
                _onShownDelegate();
                _onShownDelegate = null;
            }
        }

        private void OnHidden()
        {
            if (_onHiddenDelegate != null)
            {
                _onHiddenDelegate();
                _onHiddenDelegate = null;
            }
            _canvasGroup.gameObject.SetActive(false);

            // Blur is turned off only after the canvas object is hidden, matching where
            // ShowProtected turned it on.
            if (_blurBackground)
            {
                Singleton<CameraManager>.Instance.SetActiveSuperBlur(false, this);
            }
        }

        /// <summary>
        /// Clearing both callbacks means a menu disabled mid-animation cannot call them later.
        /// </summary>
        private void OnDisable()
        {
            if (_onShownDelegate != null)
            {
                _onShownDelegate = null;
            }

            if (_onHiddenDelegate != null)
            {
                _onHiddenDelegate = null;
            }
        }
        #endregion
    }
}
