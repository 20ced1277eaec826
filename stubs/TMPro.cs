// Stand-in for TextMeshPro's text component: it keeps the text, colour and size it is given.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
        public float fontSize = 36f;
    }
}
