/*
 * Value struct that bundles an image's width and height, pixel-world scale, four corner radii and
 * border width. ToString prints these as comma-separated name:value pairs.
 */
using UnityEngine;

namespace UnityEngine.UI.ProceduralImage
{
	public struct ProceduralImageMaterialInfo
	{
		public float width;
		public float height;
		public float pixelWorldScale;
		public Vector4 radius;
		public float borderWidth;

		public ProceduralImageMaterialInfo(float width, float height, float pixelWorldScale, Vector4 radius, float borderWidth)
		{
			this.width = width;
			this.height = height;
			this.pixelWorldScale = pixelWorldScale;
			this.radius = radius;
			this.borderWidth = borderWidth;
		}

		public override string ToString()
		{
			// pixelWorldScale and borderWidth appear under the short keys pws and bw.
			return string.Format("width:{0},height:{1},pws:{2},radius:{3},bw:{4}", this.width, this.height, this.pixelWorldScale, this.radius, this.borderWidth);
		}
	}
}
