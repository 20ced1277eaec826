/*
 * On start, tints the assigned image with a random variation of the palette's third color,
 * shifting hue, saturation and luminance each within the palette's maximum adjusts.
 */
using SelvoRa.Colors;
using UnityEngine;
using UnityEngine.UI;

public class ImageColor : MonoBehaviour
{
	#region INSPECTOR

	/// <summary> The image to apply the color. </summary>
	[SerializeField, Tooltip("The image to apply the color.")]
	private Image _image;

	#endregion

	#region METHODS

	private void Start()
	{
		Color color = Palette.Generate(Palette.ThirdColor, Palette.Channels.Hue | Palette.Channels.Saturation | Palette.Channels.Luminance, Palette.Hue, Palette.Saturation, Palette.Luminance);
		_image.color = color;
	}

	#endregion
}
