// Stand-in for Unity's UI (Image, Toggle, ToggleGroup, ColorBlock), UnityEvent and the
// EventSystem; nothing is drawn, and no pointer is ever over the interface.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in _listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;

        private void OnEnable()
        {
            current = this;
        }
    }
}

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor;
        public Color disabledColor;
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Toggle : MonoBehaviour
    {
        private bool _isOn;
        private ToggleGroup _group;

        public bool interactable = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public ToggleGroup group
        {
            get { return _group; }
            set
            {
                _group = value;
                // This joins the new group without leaving an old one, and a null group throws
                // here. Unity's setter unregisters from the old group and accepts null.
                _group._toggles.Add(this);
            }
        }

        /// <summary> A change is sent to the listeners; turning one on turns its group's others off first. </summary>
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                if (value && _group != null)
                {
                    foreach (Toggle other in _group._toggles)
                    {
                        if (other != this)
                        {
                            other.isOn = false;
                        }
                    }
                }
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> _toggles = new List<Toggle>();

        public void SetAllTogglesOff()
        {
            foreach (Toggle toggle in _toggles)
            {
                toggle.isOn = false;
            }
        }
    }
}
