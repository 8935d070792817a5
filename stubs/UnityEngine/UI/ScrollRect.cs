// Stand-in for UnityEngine.UI's ScrollRect (keeps its content and settings; nothing scrolls by itself) and
// UnityEngine.RectTransformUtility (screen <-> world for an overlay canvas or through a camera).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public bool vertical { get; set; } = true;
        public float elasticity { get; set; } = 0.1f;
    }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // An overlay canvas (cam == null) lives in screen pixels; otherwise the camera projects.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            if (cam == null) { worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z); return true; }
            // Where the camera's ray through the point meets the rect's plane.
            var ray = cam.ScreenPointToRay(screenPoint);
            var n = rect.rotation * Vector3.back;
            float den = Vector3.Dot(ray.direction, n);
            if (Mathf.Abs(den) < 1e-6f) { worldPoint = Vector3.zero; return false; }
            worldPoint = ray.GetPoint(Vector3.Dot(rect.position - ray.origin, n) / den);
            return true;
        }
    }
}
