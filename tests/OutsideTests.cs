/*
 * Checks the procedural image pieces that work without a scene: the corner radii each modifier
 * returns for one 200 by 80 rect, and that EmptySprite hands back one shared one-pixel sprite.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;
using Xunit;

namespace Tests
{
    /// <summary> The parts called outside the scene: the image modifiers and the empty sprite. </summary>
    public class OutsideTests
    {
        [Fact]
        public void ModifiersGiveEachCornerItsRadius()
        {
            GameObject image = new GameObject();
            // The size only affects RoundModifier, whose expected 40 per corner is half of the 80
            // height.
            Rect rect = new Rect(0f, 0f, 200f, 80f);
            FreeModifier free = image.AddComponent<FreeModifier>();
            free.Radius = new Vector4(1f, 2f, 3f, 4f);
            UniformModifier uniform = image.AddComponent<UniformModifier>();
            uniform.Radius = 5f;
            OnlyOneEdgeModifier edge = image.AddComponent<OnlyOneEdgeModifier>();
            edge.Radius = 6f;

            Assert.Equal(new Vector4(1f, 2f, 3f, 4f), free.CalculateRadius(rect));
            Assert.Equal(new Vector4(40f, 40f, 40f, 40f), image.AddComponent<RoundModifier>().CalculateRadius(rect));
            Assert.Equal(new Vector4(5f, 5f, 5f, 5f), uniform.CalculateRadius(rect));
            // Each edge expects 6 on the two components the asserted vectors pair with it and 0
            // elsewhere; Left wraps from the fourth component to the first.
            foreach (var (side, radius) in new[] { (OnlyOneEdgeModifier.ProceduralImageEdge.Top, new Vector4(6f, 6f, 0f, 0f)), (OnlyOneEdgeModifier.ProceduralImageEdge.Right, new Vector4(0f, 6f, 6f, 0f)), (OnlyOneEdgeModifier.ProceduralImageEdge.Bottom, new Vector4(0f, 0f, 6f, 6f)), (OnlyOneEdgeModifier.ProceduralImageEdge.Left, new Vector4(6f, 0f, 0f, 6f)) })
            {
                edge.Side = side;
                Assert.Equal(radius, edge.CalculateRadius(rect));
            }
        }

        [Fact]
        public void EmptySpriteIsOnePixelMadeOnce()
        {
            Sprite sprite = EmptySprite.Get();

            // Same checks identity, so the second call must return the first sprite, not an equal
            // copy.
            Assert.Same(sprite, EmptySprite.Get());
            Assert.Equal((1f, 1f), (sprite.rect.width, sprite.rect.height));
        }
    }
}
