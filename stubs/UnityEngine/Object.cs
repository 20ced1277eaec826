// Stand-in for Unity's engine objects: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform. Activation sends Awake, OnEnable and OnDisable through Engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate copies every instance field of each component, private and unserialized ones
    /// included, and repoints references to the source object or its components at their clones.
    /// Unity copies only serialized fields and also clones child objects, which this stub does not
    /// have.
    /// </summary>
    public class Object
    {
        public string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = new GameObject(source.name + "(Clone)") { layer = source.layer, tag = source.tag };
            copy._activeSelf = source._activeSelf;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { { source, copy } };
            copy._components.Clear();
            foreach (Component component in source._components)
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                copy._components.Add(clone);
                map[component] = clone;
            }
            foreach (Component component in source._components)
            {
                for (Type t = component.GetType(); t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        field.SetValue(map[component], value != null && map.TryGetValue(value, out object mapped) ? mapped : value);
                    }
                }
            }
            foreach (Component clone in copy._components)
            {
                if (clone is Behaviour behaviour)
                {
                    behaviour._awoken = false;
                    behaviour._started = false;
                }
            }
            if (copy._activeSelf)
            {
                Engine.Activate(copy, true);
            }
            return (T)map[original];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;

        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => _activeSelf;
        public Transform transform => GetComponent<Transform>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            _components.Add(new Transform { _gameObject = this });
            Engine.Register(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component._gameObject = this;
            if (component is Transform)
            {
                _components[0] = component;
            }
            else
            {
                _components.Add(component);
            }
            if (component is Behaviour behaviour && _activeSelf && !Engine.Loading)
            {
                Engine.Enable(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in _components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            Engine.Activate(this, value);
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        internal bool _awoken;
        internal bool _started;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (_gameObject._activeSelf && !Engine.Loading)
                {
                    if (value)
                    {
                        Engine.Enable(this);
                    }
                    else
                    {
                        Engine.Send(this, "OnDisable");
                    }
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && _gameObject._activeSelf;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// This is the same as localScale, because this stub has no parent transforms. In Unity it
        /// also multiplies in the parents' scales.
        /// </summary>
        public Vector3 lossyScale => localScale;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary> The rect around a centred pivot. </summary>
        public Rect rect => new Rect(sizeDelta * -0.5f, sizeDelta);
    }
}
