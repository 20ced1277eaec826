namespace SelvoRa.Colors
{
	using System;
	using UnityEngine;

	[Serializable]
	public class Shade
	{
		#region PROPERTIES

		/// <summary> The colors of this shade. </summary>
		[SerializeField, Tooltip("The colors of this shade.")]
		private Color[] _color;
		/// <summary>
		/// Palette reads indices 0 to 2. The array itself is returned, so edits change the shade.
		/// </summary>
		public Color[] Colors
		{
			get { return _color; }
		}

		#endregion
	}
}
