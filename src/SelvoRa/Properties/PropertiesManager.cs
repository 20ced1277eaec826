using SelvoRa.Misc;
using UnityEngine;

namespace SelvoRa.Properties
{
    /// <summary>
    /// Holds the settings that the scene gives the game.
    /// </summary>
    public class PropertiesManager : Singleton<PropertiesManager>
    {
        [SerializeField, Tooltip("The game properties.")]
        private GameProperties _gameProperties = new GameProperties();
        [SerializeField, Tooltip("The color properties.")]
        private ColorProperties _colorProperties = new ColorProperties();

        public GameProperties GameProperties => _gameProperties;
        public ColorProperties ColorProperties => _colorProperties;
    }
}
