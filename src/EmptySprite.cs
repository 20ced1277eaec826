using UnityEngine;

/// <summary> Helper for returning a white sprite when no sprite is deifined. </summary>
public static class EmptySprite
{
	/// <summary>
	/// Created on first request and reused after that. Unity's null check also treats a destroyed
	/// sprite as null, so a new one is made.
	/// </summary>
	private static Sprite instance;

	/// <summary> Creates the sprite if one doesnt exist. </summary>
	public static Sprite Get()
	{
		if (instance == null)
			instance = OnePixelWhiteSprite();

		return instance;
	}
	
	/// <summary> Generates a white one pixel sprite. </summary>
	private static Sprite OnePixelWhiteSprite()
	{
		// Apply uploads the set pixel to the GPU; without it the sprite would not show the white
		// pixel.
		Texture2D texture = new Texture2D(1, 1);
		texture.SetPixel(0, 0, Color.white);
		texture.Apply();

		// The pivot at Vector2.zero puts the origin at the bottom-left corner.
		return Sprite.Create(texture, new Rect(0, 0, 1, 1), Vector2.zero);
	}
}
