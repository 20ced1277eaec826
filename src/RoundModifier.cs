/*
 * Rounds the image fully by giving every corner half its shorter side; a 200 by 80 rect yields
 * radius 40 on all four corners.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

/// <summary> Defines circle edges. </summary>
[ModifierID("Round")]
public class RoundModifier : ProceduralImageModifier
{
    public override Vector4 CalculateRadius(Rect imageRect)
    {
        float radius = Mathf.Min(imageRect.width, imageRect.height) * .5f;
        return new Vector4(radius, radius, radius, radius);
    }
}
