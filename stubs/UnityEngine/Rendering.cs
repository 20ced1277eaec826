// Stand-in for Unity's rendering side, which draws nothing here: Sprite, Texture2D,
// SpriteRenderer, Material, MaterialPropertyBlock and the orthographic Camera; and for the
// AnimationCurve, the menus' Animator and the CanvasGroup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary> Only its size: no pixel is kept, since nothing is drawn. </summary>
    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public static Texture2D whiteTexture => new Texture2D(4, 4);

        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        /// <summary> At 100 pixels per unit, as Sprite.Create makes them. </summary>
        public Bounds bounds => new Bounds { size = new Vector3(rect.width / 100f, rect.height / 100f, 0f) };

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect };
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color color) => _colors[name] = color;
        public Color GetColor(string name) => _colors.TryGetValue(name, out Color color) ? color : default(Color);
    }

    /// <summary> The shader values of a renderer, which draws nothing here. </summary>
    public class MaterialPropertyBlock
    {
        public void SetFloat(string name, float value) { }
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;

        public void SetPropertyBlock(MaterialPropertyBlock block) { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public int pixelWidth = 1500;
        public int pixelHeight = 1000;

        public float aspect => pixelWidth / (float)pixelHeight;

        /// <summary> The first enabled camera tagged MainCamera. </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Engine.Components<Camera>())
                {
                    if (camera.enabled && camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (screen.x / pixelWidth * 2f - 1f) * orthographicSize * aspect, p.y + (screen.y / pixelHeight * 2f - 1f) * orthographicSize, p.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 p = transform.position;
            return new Vector3(((world.x - p.x) / (orthographicSize * aspect) + 1f) * 0.5f * pixelWidth, ((world.y - p.y) / orthographicSize + 1f) * 0.5f * pixelHeight, world.z - p.z);
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inSlope;
        public float outSlope;
    }

    /// <summary> Hermite curve through its keys, clamped to the end values outside them. </summary>
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Curve = new Keyframe[0];

        public float Evaluate(float time)
        {
            if (m_Curve.Length == 0)
            {
                return 0f;
            }
            if (time <= m_Curve[0].time)
            {
                return m_Curve[0].value;
            }
            for (int i = 0; i + 1 < m_Curve.Length; i++)
            {
                Keyframe a = m_Curve[i];
                Keyframe b = m_Curve[i + 1];
                if (time <= b.time)
                {
                    float dt = b.time - a.time;
                    float s = (time - a.time) / dt;
                    float s2 = s * s;
                    float s3 = s2 * s;
                    return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outSlope + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inSlope;
                }
            }
            return m_Curve[m_Curve.Length - 1].value;
        }
    }

    /// <summary>
    /// Stands in for an animator controller: a trigger set on an active object plays a clip that
    /// ends on the next frame with the animation event named for that trigger in Events.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> _pending = new Dictionary<string, int>();

        /// <summary> The animation event that ends each trigger's clip, set by the scene. </summary>
        public Dictionary<string, string> Events = new Dictionary<string, string>();

        public void SetTrigger(string name)
        {
            if (gameObject.activeSelf)
            {
                _pending[name] = Time.frameCount;
            }
        }

        public void ResetTrigger(string name) => _pending.Remove(name);

        internal void Play()
        {
            foreach (var trigger in new List<KeyValuePair<string, int>>(_pending))
            {
                if (trigger.Value < Time.frameCount && _pending.Remove(trigger.Key) && gameObject.activeSelf && Events.TryGetValue(trigger.Key, out string message))
                {
                    Engine.SendToObject(gameObject, message);
                }
            }
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
