/*
 * Base for menus that are shown and hidden through a CanvasGroup; the public Show and Hide pass
 * each call on to an abstract method that each subclass implements.
 */
using UnityEngine;

namespace SelvoRa.UI.Menu
{
    /// <summary>
    /// A Menu class.
    /// </summary>
    public abstract class AMenu : MonoBehaviour
    {
        /// <summary>
        /// The assiciated CanvasGroup
        /// </summary>
        [SerializeField, Tooltip("The assiciated CanvasGroup")]
        protected CanvasGroup _canvasGroup = null;

        /// <summary>
        /// Not virtual, so subclasses change how a menu appears only by overriding ShowProtected.
        /// </summary>
        public void Show()
        {
            ShowProtected();
        }

        public void Hide()
        {
            HideProtected();
        }

        protected abstract void ShowProtected();

        protected abstract void HideProtected();
    }
}
