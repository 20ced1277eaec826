using UnityEngine;
using SelvoRa.Properties;
using SelvoRa.Misc;

namespace SelvoRa.Effects
{
    /// <summary>
    /// Monobehaviour component that is used to represent the circle attractor entity trigger an attraction toward the second circle type found.
    /// </summary>
    public class Attractor : AEffect
    {
        // Associated 2D Circle Collider.
        [SerializeField][Tooltip("The associated 2D Circle Collider.")] private CircleCollider2D _collider2d;

        // Sprite renderer associated to the attractor.
        [SerializeField][Tooltip("The sprite renderer associated to the attractor.")] private SpriteRenderer _spriteRenderer;

        // Transform associated to the attractor.
        [SerializeField][Tooltip("The transform associated to the attractor.")] private Transform _transform;

        // Animated radius used to interpolate the radius of the attractor.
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
            // Points from the circle toward the attractor's centre, so adding it to the heading
            // pulls the circle inward.
            Vector2 locationOfcircle = _transform.position - circle.transform.position;
            float attractorStrength = PropertiesManager.Instance.GameProperties.AttractorStrength;
            // Closeness in the trigger, 1 at the centre and 0 at the rim; e.g. radius 2 with the
            // circle 1.5 away gives 1 - 0.75 = 0.25.
            float distance = 1.0f - locationOfcircle.magnitude / _collider2d.radius;
            // The configured curve turns closeness into a strength factor, so the falloff is tuned
            // in data rather than here.
            distance = PropertiesManager.Instance.GameProperties.AttractorStrengthCurve.Evaluate(distance);
            // Scaled by the fixed step so the pull per second doesn't depend on the physics rate;
            // the offset is not normalised, so a farther circle gets a longer pull vector before
            // the curve factor.
            Vector2 movement = circle.Direction + locationOfcircle * Time.fixedDeltaTime * attractorStrength * distance;
            // Direction is kept at unit length, so the pull only turns the heading.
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
                // Die restarts the animation from 0 to 1, so the value is inverted while dying to
                // make the shader shrink and fade from 1 to 0.
                float lerp = _isDying ? 1.0f - _animatedRadius.Progress : _animatedRadius.Progress;
                _materialPropertyBlock.SetFloat("_Radius", lerp);
                _materialPropertyBlock.SetFloat("_Visibility", lerp);
                _spriteRenderer.SetPropertyBlock(_materialPropertyBlock);
            }
        }

        /// <summary>
        /// Callback sent by Unity Core for deltabuilding the update of the MonoBehaviour.
        /// The update is call each frame.
        /// </summary>
        private void Update()
        {
            // The cast drops the camera depth so the effect is placed on the 2D plane under the
            // cursor.
            if (CanSpawn())
            {
                Spawn((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition));
            }

            // The lifetime only counts once the grow animation has finished, so an attractor
            // exists for spawn time + lifetime + death time.
            if (_isSpawned && _animatedRadius.Progress >= 1.0f)
            {
                if (_lifeClock >= PropertiesManager.Instance.GameProperties.AttractorLifeTime)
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
            // The radius is driven in the physics step so the collider size matches what the
            // trigger callbacks see.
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
            // Only the equipped instance consumes supply; instances spawned another way leave
            // Count unchanged.
            if (this == AttractorManager.Instance.Equiped)
            {
                AttractorManager.Instance.Equip();
                AttractorManager.Instance.Count--;
            }
            _transform.position = position;
            _isSpawned = true;
            // Started on fixed time because Lerp is sampled with Time.fixedTime in FixedUpdate; a
            // different clock would skew the animation.
            _animatedRadius.Initialize(_minimumRadius, PropertiesManager.Instance.GameProperties.AttractorRadius, PropertiesManager.Instance.GameProperties.AttractorSpawnTime, Time.fixedTime);
            _collider2d.enabled = true;
            // The collider starts at the animation's first value instead of keeping its size from
            // the last use.
            _collider2d.radius = _minimumRadius;
            _spriteRenderer.enabled = true;
        }

        /// <summary>
        /// Sets sprite of the attractor.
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
            // Same values that Restart writes back, so a fresh and a recycled attractor look
            // alike.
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
            // Reverse animation from the full configured radius down to the minimum, restarting
            // Progress at 0.
            _animatedRadius.Initialize(PropertiesManager.Instance.GameProperties.AttractorRadius, _minimumRadius, PropertiesManager.Instance.GameProperties.AttractorDeathTime, Time.fixedTime);
            _isDying = true;
        }

        /// <summary>
        /// Fixes the radius over frame.
        /// </summary>
        private void FixedUpdateRadius()
        {
            _collider2d.radius = _animatedRadius.Lerp(Time.fixedTime);
            // Only the end of the death animation releases the attractor; the end of the spawn
            // animation leaves it active.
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
            AttractorManager.Instance.ReleaseFromPool(this);
        }

        /// <summary>
        /// Callback sent by Unity Core when the Monobehaviour becames inactive.
        /// </summary>
        private void OnDisable()
        {
            // Every disable resets state, so an instance taken back out of the pool starts clean.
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
            // Requires SetMaterialPropertyBlock to have run before the first disable, or the block
            // is not created yet.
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
            if ((Tutorial.Tutorials & Tutorial.Type.Attractor) == 0)
            {
                GameManager.Instance.TriggerTutorial(Tutorial.Type.Attractor);
            }
            AttractorManager.Instance.Equip();
        }

        /// <summary>
        /// Releases the effect in the pool manager.
        /// </summary>
        protected override void Unselect()
        {
            AttractorManager.Instance.Unequip();
        }

        /// <summary>
        /// Registers supply event in the pool manager.
        /// </summary>
        /// <param name="function">The supply event to register.</param>
        /// <param name="count">The count of the manager.</param>
        /// <param name="maximum">The maximum of the manager.</param>
        public override void RegisterSupplyChangedEvent(SupplyEvent function, out int count, out int maximum)
        {
            AttractorManager.Instance.OnSupplyChanged += function;
            // The caller gets the count at subscription time; later changes arrive through the
            // event.
            count = AttractorManager.Instance.Count;
            maximum = PropertiesManager.Instance.GameProperties.AttractorsCountMax;
        }
    }
}
