using UnityEngine;
using UnityEngine.UI.ProceduralImage;

/// <summary> Defines an uniform border for each corner. </summary>
[ModifierID("Uniform")]
public class UniformModifier : ProceduralImageModifier
{
	[SerializeField] private float radius;
	
	public float Radius { get { return radius; } set { radius = value; } }

	public override Vector4 CalculateRadius(Rect imageRect)
	{
		// The same radius goes to all four corners whatever the rect size.
		return new Vector4(radius, radius, radius, radius);
	}
}
