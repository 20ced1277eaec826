/*
 * Rounds the two corners along one chosen edge of a procedural image with the serialized radius
 * and leaves the other two corners square.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

/// <summary> Defines the border for an edge of the rectangle. </summary>
[ModifierID("Only One Edge")]
public class OnlyOneEdgeModifier : ProceduralImageModifier
{
	public enum ProceduralImageEdge
	{
		Top,
		Bottom,
        Left,
        Right
    }

    [SerializeField] private float radius;
    [SerializeField] private ProceduralImageEdge side;

    public float Radius { get { return radius; } set { radius = value; } }
    public ProceduralImageEdge Side { get { return side; } set { side = value; } }

    public override Vector4 CalculateRadius(Rect imageRect)
    {
        // Each edge sets two consecutive components, wrapping from w back to x: Top sets x and y,
        // Right y and z, Bottom z and w, Left w and x. Any other value, such as a cast integer,
        // gives no rounding at all.
        switch (this.side)
        {
            case ProceduralImageEdge.Top:    return new Vector4(radius, radius, 0, 0);
            case ProceduralImageEdge.Right:  return new Vector4(0, radius, radius, 0);
            case ProceduralImageEdge.Bottom: return new Vector4(0, 0, radius, radius);
            case ProceduralImageEdge.Left:   return new Vector4(radius, 0, 0, radius);
            default:                         return new Vector4(0, 0, 0, 0);
        }
    }
}
