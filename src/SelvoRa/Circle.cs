using UnityEngine;
using UnityEngine.Events;
using SelvoRa.Misc;
using SelvoRa.Properties;
using SelvoRa.Colors;
using SelvoRa.Score;
using SelvoRa.Effects;

namespace SelvoRa {

  public class Circle : MonoBehaviour {
    /*-------------------- Editors variables ------------------------*/
    [SerializeField]
    [Tooltip("The rigidbody associated to the circle.")]
    private Rigidbody2D _rigidBody2d;

    [SerializeField]
    [Tooltip("The 2D circle collider associated to the circle.")]
    private CircleCollider2D _collider2D;

    [SerializeField]
    [Tooltip("The sprite re,derer associated to the circle.")]
    private SpriteRenderer _spriteRenderer;

    [SerializeField]
    [Tooltip("The transform associated to the circle.")]
    private Transform _transform;
    [SerializeField]
    [Tooltip("Is the circle correupted.")]
    private bool _corrupted;
    /*------------------- Class attributes -------------------------*/
    private float _speed;
    private Vector2 _direction = Vector2.zero;

    /// <summary>
    /// Gets or sets the direction.
    /// </summary>
    /// <value>The direction.</value>
    public Vector2 Direction {
      get {
        return _direction;
      }
      set {
        _direction = value;
      }
    }

    /// <summary>
    /// Gets or sets the speed.
    /// </summary>
    /// <value>The speed.</value>
    public float Speed {
      get {
        return _speed;
      }
      set {
        _speed = value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the circle is corrupted.
    /// </summary>
    /// <value><c>true</c> if corrupted; otherwise, <c>false</c>.</value>
    public bool Corrupted {
      get { return _corrupted; }
    }


    private void Start() {
      _direction =  CircleManager.Instance.RandomDirection;
      _speed = PropertiesManager.Instance.GameProperties.CircleSpeed;
    }

    /// <summary>
    /// Runs on every enable, so a re-enabled circle gets a fresh position and radius, while Start
    /// sets direction and speed only once.
    /// </summary>
    private void OnEnable() {
      SetPosition();
      SetRadius();
    }


    /// <summary>
    /// Sets the random position inside the area.
    /// </summary>
    private void SetPosition() {
      float radius = PropertiesManager.Instance.GameProperties.CircleRadius;
      // Bounds are inset by the radius so the whole circle starts inside the area. With Left -5,
      // Right 5 and radius 0.5, x falls in [-4.5, 4.5].
      float xPos = Random.Range( BlockerManager.Instance.Left + radius,
                                 BlockerManager.Instance.Right - radius );
      float yPos = Random.Range( BlockerManager.Instance.Bottom + radius,
                                 BlockerManager.Instance.Top - radius );
      _transform.position = new Vector3( xPos, yPos, 0.0f );
    }

    /// <summary>
    /// Sets the radius of the editors circl collider according to the active game
    /// properties.
    /// </summary>
    private void SetRadius() {
      _collider2D.radius = PropertiesManager.Instance.GameProperties.CircleRadius;
    }

    /// <summary>
    /// Sets the sprite.
    /// </summary>
    /// <param name="sprite">Sprite.</param>
    public void SetSprite( Sprite sprite ) {
      _spriteRenderer.sprite = sprite;
    }

    /// <summary>
    /// Sets the color.
    /// </summary>
    public void SetColor() {
      Color color = Palette.Generate( Palette.ThirdColor,
                                      Palette.Channels.Hue |
                                        Palette.Channels.Saturation |
                                        Palette.Channels.Luminance,
                                      Palette.Hue,
                                      Palette.Saturation,
                                      Palette.Luminance );
      _spriteRenderer.color = color;
    }

    /// <summary>
    /// Fixeds the update.
    /// </summary>
    private void FixedUpdate() {
      // Gravity only bends the heading and the normalize below keeps its length at 1, so the
      // circle always moves at _speed. With direction (1, 0), gravity (0, -9.81) and a 0.02 s
      // step, the sum (1, -0.196) normalizes to about (0.98, -0.19).
      _direction += Physics2D.gravity * Time.fixedDeltaTime;
      _direction.Normalize();
      Vector2 velocity = _direction * _speed;
      _rigidBody2d.MovePosition( _rigidBody2d.position +
        velocity  * Time.fixedDeltaTime );
    }

    /// <summary>
    /// Explode the specified corrupted.
    /// </summary>
    /// <param name="corrupted">If set to <c>true</c> corrupted.</param>
    public void Explode( bool corrupted ) {
      // A circle that is disabled or inactive (already back in its pool) does not explode.
      if ( !enabled || !gameObject.activeSelf )
        return;

      CircleManager.Instance.Removed( this );
      // The circle counts as corrupted if either its own flag or the argument says so.
      ScoreManager.Instance.RegisterCircle( _corrupted || corrupted );
      ExplosionManager.Instance.Spawn( ( Vector2 )_transform.position,
                                       _corrupted || corrupted,
                                       _spriteRenderer.color );
    }
  }
}
