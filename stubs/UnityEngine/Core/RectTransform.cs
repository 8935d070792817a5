// Stand-in for UnityEngine.RectTransform: anchors, pivot, sizeDelta and anchoredPosition, which it keeps (so
// it survives re-parenting without worldPositionStays, as in Unity); localPosition = the anchor point in the
// parent's rect + anchoredPosition. rect follows from them (a root Canvas covers the screen). No layout runs.

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal RectTransform() { }

        Vector2 m_Anchored;
        float m_Z;

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

        Rect ParentRect => m_Parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);

        // The point in the parent's local space that anchoredPosition is measured from.
        Vector2 AnchorReference
        {
            get
            {
                var pr = ParentRect;
                var a = new Vector2(Mathf.LerpUnclamped(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), Mathf.LerpUnclamped(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
                return new Vector2(pr.x + pr.width * a.x, pr.y + pr.height * a.y);
            }
        }

        internal override Vector3 LocalPos
        {
            get { var r = AnchorReference; return new Vector3(r.x + m_Anchored.x, r.y + m_Anchored.y, m_Z); }
            set { var r = AnchorReference; m_Anchored = new Vector2(value.x - r.x, value.y - r.y); m_Z = value.z; }
        }

        public Vector2 anchoredPosition { get => m_Anchored; set => m_Anchored = value; }
        public Vector3 anchoredPosition3D
        {
            get => new Vector3(m_Anchored.x, m_Anchored.y, m_Z);
            set { m_Anchored = value; m_Z = value.z; }
        }

        /// <summary>
        /// A root object with a Canvas always gets the full 1080x1920 screen rect in this stub,
        /// whatever its sizeDelta, render mode or scaler; in Unity a world-space canvas keeps its
        /// own size, and a Canvas Scaler divides the screen size by its scale factor.
        /// </summary>
        public Rect rect
        {
            get
            {
                // A root canvas covers the screen, as Unity drives it.
                if (m_Parent == null && m_GameObject.GetComponent<Canvas>() != null)
                    return new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);
                var pr = ParentRect;
                var size = new Vector2(pr.width * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x, pr.height * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - new Vector2(m_SizeDelta.x * m_Pivot.x, m_SizeDelta.y * m_Pivot.y);
            set { var d = value - offsetMin; m_SizeDelta -= d; anchoredPosition += new Vector2(d.x * (1f - m_Pivot.x), d.y * (1f - m_Pivot.y)); }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + new Vector2(m_SizeDelta.x * (1f - m_Pivot.x), m_SizeDelta.y * (1f - m_Pivot.y));
            set { var d = value - offsetMax; m_SizeDelta += d; anchoredPosition += new Vector2(d.x * m_Pivot.x, d.y * m_Pivot.y); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var pr = ParentRect;
            var s = m_SizeDelta;
            if (axis == Axis.Horizontal) s.x = size - pr.width * (m_AnchorMax.x - m_AnchorMin.x);
            else s.y = size - pr.height * (m_AnchorMax.y - m_AnchorMin.y);
            sizeDelta = s;
        }
    }
}
