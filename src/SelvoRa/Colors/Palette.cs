/*
 * Holds a lazily chosen three-color palette and generates random variations of a color. The first
 * read of any color property picks one shade at random from the properties manager, then fills all
 * three colors from that shade's first three entries with full alpha, and later reads reuse them.
 * Generate converts a color to HSV and then to HSL, randomly shifts the selected channels within
 * the given ranges, and converts the result back to RGB.
 */
using System.Collections.Generic;
using UnityEngine;
using SelvoRa.Misc;
using SelvoRa.Properties;

namespace SelvoRa.Colors
{
	public static class Palette
	{
		#region CONSTANTS

		/// <summary> Maximum hue adjust. </summary>
		public static readonly float Hue = .05f;

		/// <summary> Maximum saturation adjust. </summary>
		public static readonly float Saturation = .05f;

		/// <summary> Maximum luminance adjust. </summary>
		public static readonly float Luminance = .1f;

		#endregion

		#region ENUM

		/// <summary>
		/// Each value is a distinct bit, so channels combine with | and are tested with &amp;.
		/// </summary>
		[System.Flags]
		public enum Channels
		{
			None = 0,
			Hue = 1 << 0,
			Saturation = 1 << 1,
			Luminance = 1 << 2
		}

		#endregion

		#region STRUCT

		public struct HSV
		{
			public float hue;
			public float saturation;
			public float value;
		}

		public struct HSL
		{
			public float hue;
			public float saturation;
			public float luminance;
		}

		#endregion

		#region PROPERTIES

		private static Shade _shade;

		/// <summary>
		/// The all-zero default acts as the "not yet defined" marker. A defined color always has
		/// alpha 1, so it never matches the marker and is never redefined.
		/// </summary>
		private static Color _primaryColor = default(Color);
		public static Color PrimaryColor
		{
			get
			{
				// Create the new color.
				if (_primaryColor == default(Color))
				{
					DefinePalette();
				}

				return _primaryColor;
			}
		}

		private static Color _secondaryColor = default(Color);
		public static Color SecondaryColor
		{
			get
			{
				// Create the new color.
				if (_secondaryColor == default(Color))
				{
					DefinePalette();
				}

				return _secondaryColor;
			}
		}

		private static Color _thirdColor = default(Color);
		public static Color ThirdColor
		{
			get
			{
				// Create the new color.
				if (_thirdColor == default(Color))
				{
					DefinePalette();
				}

				return _thirdColor;
			}
		}

		#endregion

		#region METHODS

		private static void DefinePalette()
		{
			// The integer Random.Range excludes its upper bound, so the index runs from 0 to count
			// - 1. This requires at least one shade, and that shade must hold at least three
			// colors.
			int count = Singleton<PropertiesManager>.Instance.ColorProperties.Shades.Count;
			int random = Random.Range(0, count);
			_shade = Singleton<PropertiesManager>.Instance.ColorProperties.Shades[random];

			// Primary
			_primaryColor = _shade.Colors[0];
			_primaryColor.a = 1f;

			// Secondary
			_secondaryColor = _shade.Colors[1];
			_secondaryColor.a = 1f;

			// Third
			_thirdColor = _shade.Colors[2];
			_thirdColor.a = 1f;
		}

		private static void HSVToHSL(HSV hsv, out HSL hsl)
		{
			hsl.hue = hsv.hue;
			// Luminance holds twice the HSL lightness until it is halved at the end. For example,
			// HSV saturation 1 and value 1 give 1 here and saturation 1, which ends as lightness
			// 0.5.
			hsl.luminance = (2.0f - hsv.saturation) * hsv.value;
			hsl.saturation = hsv.saturation * hsv.value;
			// At a doubled luminance of 2 (white) or 0 (black), the divisor below would be zero,
			// so saturation is set directly.
			if (hsl.luminance == 2.0f)
			{
				hsl.saturation = 1.0f;
			}
			else if (hsl.luminance == 0.0f)
			{
				hsl.saturation = 0.0f;
			}
			else
			{
				hsl.saturation /= (hsl.luminance <= 1.0f) ? (hsl.luminance) : (2.0f - hsl.luminance);
			}
			hsl.luminance /= 2.0f;
		}

		private static void HSLToHSV(HSL hsl, out HSV hsv)
		{
			hsv.hue = hsl.hue;
			// This doubles the local copy of hsl, undoing the halving in HSVToHSL. Lightness 0.5
			// and saturation 1 become 1 and 1, which gives value 1 and saturation 1.
			hsl.luminance *= 2.0f;
			hsl.saturation *= (hsl.luminance <= 1.0f) ? (hsl.luminance) : (2.0f - hsl.luminance);
			hsv.value = (hsl.luminance + hsl.saturation) / 2.0f;
			// Black with no saturation would divide 0 by 0 below.
			if (hsl.luminance == 0.0f && hsl.saturation == 0.0f)
			{
				hsv.saturation = 0.0f;
			}
			else
			{
				hsv.saturation = (2.0f * hsl.saturation) / (hsl.luminance + hsl.saturation);
			}
		}

		public static Color Generate(Color reference, Channels channels, float hue, float saturation, float luminance)
		{
			HSV hsv = new HSV();
			HSL hsl = new HSL();

			Color.RGBToHSV(reference, out hsv.hue, out hsv.saturation, out hsv.value);

			HSVToHSL(hsv, out hsl);

			// Each range is clamped to 0..1 around the current value, and hue does not wrap. For
			// example, hue 0.02 with an adjust of 0.05 draws from 0 to 0.07.
			if ((channels & Channels.Hue) == Channels.Hue)
			{
				hsl.hue = Random.Range(Mathf.Max(0f, hsl.hue - hue), Mathf.Min(1f, hsl.hue + hue));
			}

			if ((channels & Channels.Saturation) == Channels.Saturation)
			{
				hsl.saturation = Random.Range(Mathf.Max(0f, hsl.saturation - saturation), Mathf.Min(1f, hsl.saturation + saturation));
			}

			if ((channels & Channels.Luminance) == Channels.Luminance)
			{
				hsl.luminance = Random.Range(Mathf.Max(0f, hsl.luminance - luminance), Mathf.Min(1f, hsl.luminance + luminance));
			}

			HSLToHSV(hsl, out hsv);

			Color color = Color.HSVToRGB(hsv.hue, hsv.saturation, hsv.value);

			return color;
		}

		public static List<Color> Generate(Color reference, int count, Channels channels, float hue, float saturation, float luminance)
		{
			// Each entry is an independent draw around the same reference color; a count of 0
			// returns an empty list.
			List<Color> colors = new List<Color>(count);

			for (int i = 0; i < count; i++)
			{
				Color color = Generate(reference, channels, hue, saturation, luminance);
				colors.Add(color);
			}

			return colors;
		}

		#endregion
	}
}
