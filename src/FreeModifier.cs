using UnityEngine;
using UnityEngine.UI.ProceduralImage;

/// <summary> Defines an individual border for each corner. </summary>
[ModifierID("Free")]
public class FreeModifier : ProceduralImageModifier
{
    /// <summary>
    /// Used as is for any rect size; values are not clamped to fit the image.
    /// </summary>
    [SerializeField] private Vector4 radius;
    public Vector4 Radius { get { return radius; } set { radius = value; } }

    public override Vector4 CalculateRadius(Rect imageRect)
    {
        return radius;
    }
}
