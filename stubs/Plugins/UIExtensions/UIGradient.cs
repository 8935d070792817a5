// Stand-in for the UI gradient effect (Coffee.UIExtensions.UIGradient) the background uses: nothing
// is drawn; it holds its direction and two colours. Also the namespace UnityEngine.UI.Extensions
// (Unity UI Extensions), which the game imports without using any of its types.
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class UIGradient : MonoBehaviour
    {
        public enum Direction { Horizontal, Vertical, Angle, Diagonal }

        public Direction direction;
        public Color color1 = Color.white;
        public Color color2 = Color.white;
    }
}

namespace UnityEngine.UI.Extensions
{
    internal static class NamespaceOnly
    {
    }
}
