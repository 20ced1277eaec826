using UnityEngine;

namespace UnityEngine.UI.ProceduralImage
{
    /// <summary> ProceduralImage Modifier reference. </summary>
    [DisallowMultipleComponent]
    public abstract class ProceduralImageModifier : MonoBehaviour
    {
        /// <summary> Calculate and return the radius for each corner. </summary>
        public abstract Vector4 CalculateRadius(Rect imageRect);
    }
}
