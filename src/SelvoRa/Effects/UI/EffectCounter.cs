/*
 * Shows one effect's remaining charges as a row of dots and turns its toggle on or off to match.
 * Start subscribes SetCount to the effect manager's supply changes and then draws the current
 * values at once.
 */
using SelvoRa.Effects;
using UnityEngine.UI;
using TMPro;
using UnityEngine;

namespace SelvoRa.Effects.UI
{
    public class EffectCounter : MonoBehaviour
    {
        [SerializeField, Tooltip("The text that shows the remaining effects available.")]
        private TMP_Text _counterText = null;
        [SerializeField, Tooltip("The toggle used to select the effect.")]
        private Toggle _toggle = null;
        [SerializeField, Tooltip("The effect used to access the manager.")]
        private AEffect _effect = null;

        [Header("Graphics")]
        [SerializeField, Tooltip("The color block applied to the graphics.")]
        private ColorBlock _colorBlock;
        [SerializeField, Tooltip("The text that shows the name of the effect.")]
        private TMP_Text _labelText = null;
        [SerializeField, Tooltip("The image that makes the around effect.")]
        private Image _aroundImage = null;

        private void Start()
        {
            int count = 0;
            int maximum = 0;
            // Registering also returns the current count, so the display is right before the first
            // supply event arrives.
            _effect.RegisterSupplyChangedEvent(SetCount, out count, out maximum);

            SetCount(count, maximum);
        }

        public void SetCount(int value, int maximum)
        {
            // At zero or below, the toggle is forced off as well as disabled, so using the last
            // charge also deselects the effect.
            if (value <= 0)
            {
                _toggle.interactable = false;
                _toggle.isOn = false;
                _labelText.color = _colorBlock.disabledColor;
                _aroundImage.color = _colorBlock.disabledColor;
            }
            else
            {
                _toggle.interactable = true;
                _labelText.color = _colorBlock.normalColor;
                _aroundImage.color = _colorBlock.normalColor;
            }

            // Rebuilt from empty each time; for example, a value of 3 gives ". . . ", and a value
            // of zero or below leaves it empty.
            _counterText.text = string.Empty;

            for (int i = 0; i < value; ++i)
            {
                _counterText.text += ". ";
            }
        }
    }
}
