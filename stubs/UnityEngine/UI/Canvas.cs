// Stand-in for UnityEngine's Canvas and CanvasGroup and UnityEngine.UI's CanvasScaler and GraphicRaycaster:
// they keep sorting and interactable values; nothing is drawn or ray-cast. A root Canvas covers the
// 1080x1920 screen (see RectTransform.rect).
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public bool pixelPerfect { get; set; }
        public bool overridePixelPerfect { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public interface ICanvasRaycastFilter { }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    }

    public class GraphicRaycaster : UIBehaviour { }
}
