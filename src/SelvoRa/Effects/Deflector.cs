using UnityEngine;
using SelvoRa.Properties;
using SelvoRa.Misc;

namespace SelvoRa.Effects
{
    /// <summary>
    /// Monobehaviour component that is used to represent the circle attractor entity trigger an deflection because the second circle type found come in.
    /// </summary>
    public class Deflector : AEffect
    {
        // Associated 2D Circle Collider.
        [SerializeField][Tooltip("The associated 2D Circle Collider.")] private CircleCollider2D _collider2d;

        // Sprite renderer associated to the deflector.
        [SerializeField][Tooltip("The sprite renderer associated to the deflector.")] private SpriteRenderer _spriteRenderer;

        // Transform associated to the deflector.
        [SerializeField][Tooltip("The transform associated to the deflector.")] private Transform _transform;

        // Animated radius used to interpolate the radius of the deflector.
        private AnimatedFloat _animatedRadius;

        // Time living.
        private float _lifeClock;

        // Material property block to overrides properties of material.
        private MaterialPropertyBlock _materialPropertyBlock;

        // Minima of the radius.
        private float _minimumRadius = 0.0001f;

        /// <summary>
        /// Callback sent by Unity Core when collision trigger is encapsulating something.
        /// The callback is call each FixedUpdate.
        /// </summary>
        /// <param name="collision">The Collider2D.</param>
        private void OnTriggerStay2D(Collider2D collision)
        {
            // Only Circle objects are expected to overlap this trigger, since the result is used
            // without a check.
            Circle circle = collision.GetComponent<Circle>();
            // Points from the circle toward the deflector's centre; it is subtracted below, so the
            // push is outward.
            Vector2 locationOfcircle = _transform.position - circle.transform.position;
            float deflectorStrength = PropertiesManager.Instance.GameProperties.DeflectorStrength;
            // Closeness in the trigger, 1 at the centre and 0 at the rim; e.g. radius 4 with the
            // circle 1 away gives 1 - 0.25 = 0.75.
            float distance = 1.0f - locationOfcircle.magnitude / _collider2d.radius;
            // The configured deflector curve maps closeness to a strength factor.
            distance = PropertiesManager.Instance.GameProperties.DeflectorStrengthCurve.Evaluate(distance);
            // Scaled by the fixed step so the push per second doesn't depend on the physics rate;
            // the offset is not normalised, so its length also scales the push.
            Vector2 movement = circle.Direction - locationOfcircle * Time.fixedDeltaTime * deflectorStrength * distance;
            // Direction stays a unit vector, so only the heading is bent away.
            circle.Direction = movement.normalized;
        }

        /// <summary>
        /// Callback sent by Unity Core for rendering an object when it has been sent to the GPU.
        /// The callback is call each frame for each camera.
        /// </summary>
        private void OnWillRenderObject()
        {
            if (_isSpawned || _isDying)
            {
                // Die restarts Progress at 0, so it is inverted while dying to make radius and
                // visibility go from 1 down to 0.
                float lerp = _isDying ? 1.0f - _animatedRadius.Progress : _animatedRadius.Progress;
                _materialPropertyBlock.SetFloat("_Radius", lerp);
                _materialPropertyBlock.SetFloat("_Visibility", lerp);
                _spriteRenderer.SetPropertyBlock(_materialPropertyBlock);
            }
        }

        /// <summary>
        /// Callback sent by Unity Core for building the update of the MonoBehaviour.
        /// The update is call each frame.
        /// </summary>
        private void Update()
        {
            // The cast drops the camera depth so the deflector lands on the 2D plane under the
            // cursor.
            if (CanSpawn())
            {
                Spawn((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition));
            }

            // Lifetime counts only after full growth, so total presence is spawn time + lifetime +
            // death time.
            if (_isSpawned && _animatedRadius.Progress >= 1.0f)
            {
                if (_lifeClock >= PropertiesManager.Instance.GameProperties.DeflectorLifeTime)
                {
                    Die();
                }
                else
                {
                    _lifeClock += Time.deltaTime;
                }
            }
        }
        /// <summary>
        /// Callback sent by Unity Core for physics building the update of the MonoBehaviour.
        /// The update is call each FixedUpdate.
        /// /!\ Only one FixedUpdate can occurs per frame.
        /// </summary>
        private void FixedUpdate()
        {
            // The radius is animated in the physics step to stay in step with the trigger
            // callbacks.
            if (_isSpawned || _isDying)
            {
                FixedUpdateRadius();
            }
        }

        /// <summary>
        /// Create an instance of the effect at a position in 2D Space.
        /// </summary>
        /// <param name="position">The position in 2D Space.</param>
        public override void Spawn(Vector2 position)
        {
            // Only placing the equipped instance takes one from the deflector supply.
            if (this == DeflectorManager.Instance.Equiped)
            {
                DeflectorManager.Instance.Equip();
                DeflectorManager.Instance.Count--;
            }
            _transform.position = position;
            _isSpawned = true;
            // Uses fixed time because the animation is sampled with Time.fixedTime.
            _animatedRadius.Initialize(_minimumRadius, PropertiesManager.Instance.GameProperties.DeflectorRadius, PropertiesManager.Instance.GameProperties.DeflectorSpawnTime, Time.fixedTime);
            _collider2d.enabled = true;
            // Starts the collider at the animation's first value rather than the size left from
            // the previous use.
            _collider2d.radius = _minimumRadius;
            _spriteRenderer.enabled = true;
        }

        /// <summary>
        /// Sets sprite of the deflector.
        /// </summary>
        /// <param name="sprite">The sprite.</param>
        public void SetSprite(Sprite sprite)
        {
            _spriteRenderer.sprite = sprite;
        }

        /// <summary>
        /// Initializes material property block.
        /// </summary>
        public void SetMaterialPropertyBlock()
        {
            // Matches the values Restart restores, so fresh and pooled deflectors render the same.
            _materialPropertyBlock = new MaterialPropertyBlock();
            _materialPropertyBlock.SetFloat("_Radius", 0.0f);
            _materialPropertyBlock.SetFloat("_Visibility", 1.0f);
            _spriteRenderer.SetPropertyBlock(_materialPropertyBlock);
        }

        /// <summary>
        /// Prepares for the despawning of the effect.
        /// </summary>
        protected override void Die()
        {
            // Shrinks from the configured radius to the minimum, with Progress restarting at 0.
            _animatedRadius.Initialize(PropertiesManager.Instance.GameProperties.DeflectorRadius, _minimumRadius, PropertiesManager.Instance.GameProperties.DeflectorDeathTime, Time.fixedTime);
            _isDying = true;
        }

        /// <summary>
        /// Fixes the radius over frame.
        /// </summary>
        private void FixedUpdateRadius()
        {
            _collider2d.radius = _animatedRadius.Lerp(Time.fixedTime);
            // Release happens only after the death animation, not after the spawn animation.
            if (_animatedRadius.Progress >= 1.0f && _isDying)
            {
                Deactivate();
            }
        }

        /// <summary>
        /// Release the effect in the pool manager.
        /// </summary>
        protected override void Deactivate()
        {
            DeflectorManager.Instance.ReleaseFromPool(this);
        }

        /// <summary>
        /// Callback sent by Unity Core when the Monobehaviour becames inactive.
        /// </summary>
        private void OnDisable()
        {
            // Resets on every disable, so a pooled deflector comes back clean.
            Restart();
        }

        /// <summary>
        /// Restarts effect component values.
        /// </summary>
        protected override void Restart()
        {
            _isSpawned = false;
            _isDying = false;
            _isSelected = false;
            _lifeClock = 0.0f;
            _collider2d.enabled = false;
            _spriteRenderer.enabled = false;
            // Requires the property block to exist, so SetMaterialPropertyBlock must run before
            // the first disable.
            _materialPropertyBlock.SetFloat("_Radius", 0.0f);
            _materialPropertyBlock.SetFloat("_Visibility", 1.0f);
            _spriteRenderer.SetPropertyBlock(_materialPropertyBlock);
        }

        /// <summary>
        /// Prepares for the selecting of the effect.
        /// </summary>
        protected override void Select()
        {
            // The tutorial is triggered only while its flag is not set yet.
            if ((Tutorial.Tutorials & Tutorial.Type.Deflector) == 0)
            {
                GameManager.Instance.TriggerTutorial(Tutorial.Type.Deflector);
            }
            DeflectorManager.Instance.Equip();
        }

        /// <summary>
        /// Releases the effect in the pool manager.
        /// </summary>
        protected override void Unselect()
        {
            DeflectorManager.Instance.Unequip();
        }

        /// <summary>
        /// Registers supply event in the pool manager.
        /// </summary>
        /// <param name="function">The supply event to register.</param>
        /// <param name="count">The count of the manager.</param>
        /// <param name="maximum">The maximum of the manager.</param>
        public override void RegisterSupplyChangedEvent(SupplyEvent function, out int count, out int maximum)
        {
            DeflectorManager.Instance.OnSupplyChanged += function;
            // Count is a snapshot; later changes come through the subscribed event.
            count = DeflectorManager.Instance.Count;
            maximum = PropertiesManager.Instance.GameProperties.DeflectorCountMax;
        }
    }
}
