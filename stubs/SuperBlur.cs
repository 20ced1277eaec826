// Stand-in for the SuperBlur camera effect, a renderer: a plain component whose enabled flag is
// all the game uses.
using UnityEngine;

namespace SuperBlur
{
    public class SuperBlur : MonoBehaviour
    {
    }
}
