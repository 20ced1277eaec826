using System.Collections.Generic;
using SelvoRa.Colors;
using UnityEngine;

namespace SelvoRa.Properties
{
    /// <summary>
    /// The shades the palette is drawn from, one per session.
    /// </summary>
    [System.Serializable]
    public class ColorProperties
    {
        [SerializeField, Tooltip("The shades, each of at least three colours.")]
        private List<Shade> _shades = new List<Shade>();

        public List<Shade> Shades => _shades;
    }
}
