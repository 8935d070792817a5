// Stand-in for UnityEngine's 2-D physics: colliders as shapes for point picking (Physics2D.OverlapPoint) and a
// Rigidbody2D that keeps what is set (no simulation).
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        internal abstract bool Contains(Vector2 worldPoint);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override bool Contains(Vector2 p)
        {
            Vector2 c = transform.TransformPoint(offset);
            var s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            return (p - c).sqrMagnitude <= r * r;
        }
    }

    public enum ForceMode2D { Force }

    public sealed class Rigidbody2D : Component
    {
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force) { }
    }

    public static class Physics2D
    {
        /// <summary>The last-made enabled collider on an active live object that contains the point.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            var all = Engine.s_Objects.ToArray();
            for (int i = all.Length - 1; i >= 0; i--)
            {
                var go = all[i];
                if (!go || !go.activeInHierarchy) continue;
                foreach (var c in go.m_Components)
                    if (c is Collider2D col && col.enabled && col.Contains(point)) return col;
            }
            return null;
        }
    }
}
