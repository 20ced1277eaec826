// Stand-in for Unity's 2D physics: circle and edge colliders, trigger and collision messages,
// Rigidbody2D.MovePosition, Physics2D.OverlapCircle and the global gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position => transform.position;

        public void MovePosition(Vector2 position)
        {
            // The transform moves at once, whereas Unity moves the body during the next physics
            // step.
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary> The signed distance from a point to the collider's outline. </summary>
        internal abstract float Distance(Vector2 point, out Vector2 closest);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal Vector2 Center => transform.position;

        internal override float Distance(Vector2 point, out Vector2 closest)
        {
            Vector2 offset = point - Center;
            closest = Center + offset.normalized * radius;
            return offset.magnitude - radius;
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        private Vector2[] _points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        /// <summary> Copied in and out, in the object's space. </summary>
        public Vector2[] points
        {
            get { return (Vector2[])_points.Clone(); }
            set { _points = (Vector2[])value.Clone(); }
        }

        internal override float Distance(Vector2 point, out Vector2 closest)
        {
            float best = float.MaxValue;
            closest = point;
            Vector2 origin = transform.position;
            for (int i = 0; i + 1 < _points.Length; i++)
            {
                Vector2 a = origin + _points[i];
                Vector2 ab = origin + _points[i + 1] - a;
                float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(point - a, ab) / ab.sqrMagnitude) : 0f;
                Vector2 candidate = a + ab * t;
                float distance = (point - candidate).magnitude;
                if (distance < best)
                {
                    best = distance;
                    closest = candidate;
                }
            }
            return best;
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
        public float separation;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform;
        public ContactPoint2D[] contacts;

        public int GetContacts(ContactPoint2D[] results)
        {
            int count = Math.Min(results.Length, contacts.Length);
            Array.Copy(contacts, results, count);
            return count;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        private static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Engine.Components<Collider2D>().FirstOrDefault(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Distance(point, out _) < radius);
        }

        /// <summary>
        /// Finds the overlaps among the active colliders, then sends Enter for a new pair and Stay
        /// for one that already touched on the previous step.
        /// </summary>
        internal static void Step(List<GameObject> active)
        {
            List<Collider2D> colliders = active.SelectMany(o => o._components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            List<CircleCollider2D> circles = colliders.OfType<CircleCollider2D>().ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            var messages = new List<Action>();

            foreach (CircleCollider2D trigger in circles.Where(c => c.isTrigger))
            {
                foreach (CircleCollider2D other in circles.Where(c => !c.isTrigger && c.gameObject != trigger.gameObject))
                {
                    if (trigger.Distance(other.Center, out _) < other.radius)
                    {
                        string message = _touching.Contains((trigger, other)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                        touching.Add((trigger, other));
                        // Only the trigger's object is told, and only circle pairs are tested. In
                        // Unity the other collider's object gets the message too.
                        messages.Add(() => Send(trigger, message, other));
                    }
                }
            }

            foreach (EdgeCollider2D edge in colliders.OfType<EdgeCollider2D>())
            {
                foreach (CircleCollider2D circle in circles.Where(c => c.GetComponent<Rigidbody2D>() != null))
                {
                    float distance = edge.Distance(circle.Center, out Vector2 closest);
                    if (distance < circle.radius)
                    {
                        string message = _touching.Contains((edge, circle)) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                        touching.Add((edge, circle));
                        var collision = new Collision2D
                        {
                            gameObject = circle.gameObject,
                            transform = circle.transform,
                            contacts = new[] { new ContactPoint2D { normal = (closest - circle.Center).normalized, separation = distance - circle.radius } },
                        };
                        // Only the edge's object gets the collision, with the circle as the other
                        // side. Unity also sends it to the circle's object.
                        messages.Add(() => Send(edge, message, collision));
                    }
                }
            }

            // No Exit message is ever sent for a pair that stopped touching, where Unity sends
            // OnTriggerExit2D or OnCollisionExit2D.
            _touching = touching;
            messages.ForEach(send => send());
        }

        private static void Send(Collider2D receiver, string message, object argument)
        {
            if (receiver.gameObject.activeSelf)
            {
                Engine.SendToObject(receiver.gameObject, message, argument);
            }
        }
    }
}
