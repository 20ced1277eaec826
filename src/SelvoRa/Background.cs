/*
 * On start, builds a sprite from the built-in white texture, scales this object so the sprite
 * fills the main camera's orthographic view, then passes the palette's primary and secondary
 * colors to the material. The order matters because SetScale reads the bounds of the sprite that
 * CreateSprite assigns.
 */
namespace SelvoRa
{
	using UnityEngine;

	public class Background : MonoBehaviour
	{
		#region INSPECTOR

		/// <summary> The sprite renderer. </summary>
		[SerializeField, Tooltip("The sprite renderer.")]
		private SpriteRenderer _spriteRenderer;

		/// <summary> The sprite material. </summary>
		[SerializeField, Tooltip("The sprite material.")]
		private Material _material;

		#endregion

		#region PROPERTIES

		/// <summary> Background sprite. </summary>
		private Sprite _sprite;

		#endregion

		#region METHODS

		private void Start()
		{
			this.CreateSprite();
			this.SetScale();
			this.ApplyColor();
		}

		private void CreateSprite()
		{
			_sprite = Sprite.Create(Texture2D.whiteTexture, new Rect(0, 0, Texture2D.whiteTexture.width, Texture2D.whiteTexture.height), new Vector2(.5f, .5f));
			_sprite.name = "Background";
			_spriteRenderer.sprite = _sprite;
		}

		private void SetScale()
		{
			// orthographicSize is half the view height, so a size of 5 with a 16:9 aspect gives a
			// view of about 17.78 by 10 world units.
			float height = Camera.main.orthographicSize * 2f;
			Vector2 backgroundSize = new Vector2(Camera.main.aspect * height, height);

			Vector2 spriteSize = _spriteRenderer.sprite.bounds.size;

			Vector2 scale = this.transform.localScale;
			// The ratio of view size to sprite size on each axis is multiplied into the current
			// local scale rather than replacing it.
			scale.x *= backgroundSize.x / spriteSize.x;
			scale.y *= backgroundSize.y / spriteSize.y;
			this.transform.localScale = scale;
		}

		private void ApplyColor()
		{
			_material.SetColor("_Black", Colors.Palette.PrimaryColor);
			_material.SetColor("_White", Colors.Palette.SecondaryColor);
		}

		#endregion
	}
}
