using UnityEngine;
using SelvoRa.Colors;
using SelvoRa.Properties;
using SelvoRa.Misc;

namespace SelvoRa.Effects
{
    /// <summary>
    /// Monobehaviour component that is used to represent the explosion entity to destroy the intersected circle.
    /// </summary>
    public class Explosion : AEffect
    {
        // Associated 2D Circle Collider.
        [SerializeField][Tooltip("The 2D circle collider associated to the explosion.")] private CircleCollider2D _collider2d;

        // Sprite renderer associated to the explosion.
        [SerializeField][Tooltip("The sprite renderer associated to the explosion.")] private SpriteRenderer _spriteRenderer;

        // Transform associated to the explosion.
        [SerializeField][Tooltip("The transform associated to the explosion.")] private Transform _transform;

        // Is corrupted.
        private bool _corrupted;

        // Animated radius used to interpolate the radius of the explosion.
        private AnimatedFloat _animatedRadius;

        // Time living
        private float _lifeClock;

        // Material property block to overrides properties of material.
        private MaterialPropertyBlock _materialPropertyBlock;

        // Order of the visual of the explosion in the inspector.
        private int _order;

        //Value of corruption color.
        private Color _color = Color.black;

        // Minima of the radius.
        private float _minimumRadius = 0.0001f;

        /// <summary>
        /// Callback sent by Unity Core when collision trigger start a collision with something.
        /// </summary>
        /// <param name="collision">The 2D collider.</param>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Non-circle colliders entering the explosion are ignored.
            Circle circle = collision.GetComponent<Circle>();
            if (circle != null)
            {
                // Enter fires once per overlap start, so a circle is exploded once per entry, not
                // once per step; the corrupted state is passed on.
                circle.Explode(_corrupted);
            }
        }

        /// <summary>
        /// Callback sent by Unity Core for rendering an object when it has been sent to the GPU.
        /// The callback is call each frame for each camera.
        /// </summary>
        private void OnWillRenderObject()
        {
            if (_isSpawned || _isDying)
            {
                // Only the radius is animated here; visibility stays at its initial value.
                float lerp = _isDying ? 1.0f - _animatedRadius.Progress : _animatedRadius.Progress;
                _materialPropertyBlock.SetFloat("_Radius", lerp);
                _spriteRenderer.SetPropertyBlock(_materialPropertyBlock);
            }
        }

        /// <summary>
        /// Callback sent by Unity Core for deltabuilding the update of the MonoBehaviour.
        /// The update is call each frame.
        /// </summary>
        private void Update()
        {
            if (CanSpawn())
            {
                // Each player placement gets a fresh colour from the palette's hue, saturation and
                // luminance.
                Color color = Palette.Generate(Palette.ThirdColor, Palette.Channels.Hue | Palette.Channels.Saturation | Palette.Channels.Luminance, Palette.Hue, Palette.Saturation, Palette.Luminance);
                // Must come before Spawn, which copies _color into the renderer.
                SetColor(color);
                Spawn((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition));
            }

            // Lifetime counts only after full growth, so total presence is spawn time + lifetime +
            // death time.
            if (_isSpawned && _animatedRadius.Progress >= 1.0f)
            {
                if (_lifeClock >= PropertiesManager.Instance.GameProperties.ExplosionLifeTime)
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
            // The radius is animated in the physics step so a growing explosion hits circles as
            // its collider reaches them.
            if (_isSpawned || _isDying)
            {
                FixedUpdateRadius();
            }
        }

        /// <summary>
        /// Fixes the radius over frame.
        /// </summary>
        private void FixedUpdateRadius()
        {
            _collider2d.radius = _animatedRadius.Lerp(Time.fixedTime);
            if(_animatedRadius.Progress >= 1.0f && _isDying)
            {
                Deactivate();
            }
        }

        /// <summary>
        /// Create an instance of the effect at a position in 2D Space.
        /// </summary>
        /// <param name="position">The position in 2D Space.</param>
        public override void Spawn(Vector2 position)
        {
            // Only placing the equipped instance takes one from the explosion supply.
            if(this == ExplosionManager.Instance.Equiped)
            {
                ExplosionManager.Instance.Equip();
                ExplosionManager.Instance.Count--;
            }
            _transform.position = position;
            _isSpawned = true;
            // Uses fixed time because the animation is sampled with Time.fixedTime.
            _animatedRadius.Initialize(_minimumRadius, PropertiesManager.Instance.GameProperties.ExplosionRadius, PropertiesManager.Instance.GameProperties.ExplosionSpawnTime, Time.fixedTime);
            _collider2d.enabled = true;
            _collider2d.radius = _minimumRadius;
            _spriteRenderer.color = _color;
            // Corrupted explosions use sorting order 0; others use the order given through
            // SetOrder.
            _spriteRenderer.sortingOrder = _corrupted ? 0 : _order;
            _spriteRenderer.enabled = true;
        }

        /// <summary>
        /// Create an instance of the effect at a position in 2D Space.
        /// </summary>
        /// <param name="position">The position in 2D Space.</param>
        public void Spawn(Vector2 position, bool corrupted, Color color)
        {
            // Set before SetColor, which reads _corrupted to choose the colour.
            _corrupted = corrupted;
            SetColor(color);
            _spriteRenderer.sortingOrder = _corrupted ? 1 : 0;
            Spawn(position);
        }

        /// <summary>
        /// Sets the color of the explosion.
        /// </summary>
        /// <param name="color">The color.</param>
        private void SetColor(Color color)
        {
            // A corrupted explosion is always opaque black; any other colour is forced to 75%
            // alpha whatever alpha was passed.
            _color = _corrupted ? Color.black : color;
            if (!_corrupted)
            {
                _color.a = 0.75f;
            }
        }

        /// <summary>
        /// Sets sprite of the explosion.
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
            _materialPropertyBlock = new MaterialPropertyBlock();
            _materialPropertyBlock.SetFloat("_Radius", 0.0f);
            _spriteRenderer.SetPropertyBlock(_materialPropertyBlock);
        }

        /// <summary>
        ///Sets the order of the visual of the explosion.
        ///</summary>.
        /// <param name="index">The order of the visual of the explosion.</param>
        public void SetOrder(int index)
        {
            _order = index;
        }

        /// <summary>
        /// Prepares for the despawning of the effect.
        /// </summary>
        protected override void Die()
        {
            _animatedRadius.Initialize(PropertiesManager.Instance.GameProperties.ExplosionRadius, _minimumRadius, PropertiesManager.Instance.GameProperties.ExplosionDeathTime, Time.fixedTime);
            _isDying = true;
        }

        /// <summary>
        /// Release the effect in the pool manager.
        /// </summary>
        protected override void Deactivate()
        {
            ExplosionManager.Instance.ReleaseFromPool(this);
            // The loss is checked only when no supply is left, at least one circle remains and no
            // other explosion is still out that could hit it; the check follows the release of
            // this one.
            if (ExplosionManager.Instance.Count == 0 && CircleManager.Instance.SpawnedCircles >= 1 && ExplosionManager.Instance.Spawned <= 0)
            {
                GameManager.Instance.IsTheGameLost();
            }
        }

        /// <summary>
        /// Callback sent by Unity Core when the Monobehaviour becames inactive.
        /// </summary>
        private void OnDisable()
        {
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
            // Cleared so a pooled explosion reused by the player is not corrupted.
            _corrupted = false;
            _spriteRenderer.sortingOrder = 0;
            _spriteRenderer.enabled = false;
            // Requires SetMaterialPropertyBlock to have run before the first disable, or the block
            // is not created yet.
            _materialPropertyBlock.SetFloat("_Radius", 0.0f);
            _spriteRenderer.SetPropertyBlock(_materialPropertyBlock);
        }

        /// <summary>
        /// Prepares for the selecting of the effect.
        /// </summary>
        protected override void Select()
        {
            // The tutorial is triggered only while its flag is not set yet.
            if ((Tutorial.Tutorials & Tutorial.Type.Explosion) == 0)
            {
                GameManager.Instance.TriggerTutorial(Tutorial.Type.Explosion);
            }
            ExplosionManager.Instance.Equip();
        }

        /// <summary>
        /// Releases the effect in the pool manager.
        /// </summary>
        protected override void Unselect()
        {
            ExplosionManager.Instance.Unequip();
        }

        /// <summary>
        /// Registers supply event in the pool manager.
        /// </summary>
        /// <param name="function">The supply event to register.</param>
        /// <param name="count">The count of the manager.</param>
        /// <param name="maximum">The maximum of the manager.</param>
        public override void RegisterSupplyChangedEvent(SupplyEvent function, out int count, out int maximum)
        {
            ExplosionManager.Instance.OnSupplyChanged += function;
            // Count is a snapshot; later changes come through the subscribed event.
            count = ExplosionManager.Instance.Count;
            maximum = PropertiesManager.Instance.GameProperties.ExplosionCountMax;
        }
    }
}
