/*
 * Computes the rectangle a UI effect works in, picking it from the graphic's RectTransform, a
 * fixed unit square or the bounds of the mesh just built, then optionally reshaping it to an
 * aspect ratio. The switch on EffectArea chooses the source, and the aspect step runs afterwards
 * on whichever rect was chosen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    /// <summary>
    /// Extension methods for EffectArea.
    /// </summary>
    public static class EffectAreaExtensions
    {
        /// <summary>
        /// Unit square from (0,0) to (1,1), returned unchanged for the Character area.
        /// </summary>
        static readonly Rect rectForCharacter = new Rect(0, 0, 1, 1);

        /// <summary>
        /// Gets the effect area.
        /// </summary>
        public static Rect GetEffectArea(
            this EffectArea area,
            VertexHelper vh,
            Graphic graphic,
            float aspectRatio = -1
        )
        {
            var vert = default(UIVertex);
            var rect = default(Rect);
            switch (area)
            {
                case EffectArea.RectTransform:
                    rect = graphic.rectTransform.rect;
                    break;
                case EffectArea.Character:
                    rect = rectForCharacter;
                    break;
                // The bounds start at the opposite extremes, so the first vertex replaces both min
                // and max and every later vertex can only widen them.
                case EffectArea.Fit:
                    var max = float.MaxValue;
                    rect.yMin = rect.xMin = max;
                    max = float.MinValue;
                    rect.yMax = rect.xMax = max;
                    for (int i = 0; i < vh.currentVertCount; i++)
                    {
                        vh.PopulateUIVertex(ref vert, i);
                        rect.xMin = Mathf.Min(rect.xMin, vert.position.x);
                        rect.yMin = Mathf.Min(rect.yMin, vert.position.y);
                        rect.xMax = Mathf.Max(rect.xMax, vert.position.x);
                        rect.yMax = Mathf.Max(rect.yMax, vert.position.y);
                    }
                    break;
                default:
                    rect = graphic.rectTransform.rect;
                    break;
            }

            // Adjust aspect ratio.
            if (0 < aspectRatio)
            {
                if (rect.width < rect.height)
                {
                    rect.width = rect.height * aspectRatio;
                }
                else
                {
                    rect.height = rect.width / aspectRatio;
                }
            }

            return rect;
        }
    }
}
