/*
 * Base for screens that records whether the screen is visible and hands the actual showing and
 * hiding to subclasses.
 */
using SelvoRa.UI.Menu;
using UnityEngine;

namespace SelvoRa.UI.Screen
{
    /// <summary>
    /// A Screen class.
    /// </summary>
    public abstract class AScreen : MonoBehaviour
    {
        protected bool _isVisible = false;

        public bool IsVisible { get => _isVisible; set => _isVisible = value; }

        public void Show()
        {
            // The flag is set before ShowProtected runs, so that code already sees IsVisible as
            // true.
            _isVisible = true;
            ShowProtected();
        }

        public void Hide()
        {
            _isVisible = false;
            HideProtected();
        }


        protected abstract void ShowProtected();

        protected abstract void HideProtected();
     }
}
