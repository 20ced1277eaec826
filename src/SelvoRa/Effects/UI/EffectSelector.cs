/*
 * Links one toggle to EffectsManager.Selected: switching the toggle on selects this effect, and
 * switching it off clears the selection only if this effect holds it.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvoRa.Colors;
using SelvoRa.Misc;

namespace SelvoRa.Effects.UI
{
    public class EffectSelector : MonoBehaviour
    {
        [SerializeField, Tooltip("The effect that needs to be selected.")]
        private AEffect _effect = null;

        [SerializeField, Tooltip("The background image.")]
        private Image _selectedBackground = null;

        #region MonoBehaviour
        private void Start()
        {
            _selectedBackground.color = Palette.ThirdColor;
        }
        #endregion

        public void OnValueChanged(bool select)
        {
            if (select)
            {
                Singleton<EffectsManager>.Instance.Selected = _effect;
            }
            else if (Singleton<EffectsManager>.Instance.Selected == _effect)
            {
                Singleton<EffectsManager>.Instance.Selected = null;
            }
        }
    }
}
