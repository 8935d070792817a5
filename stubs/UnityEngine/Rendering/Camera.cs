// Stand-in for UnityEngine.Camera: projection maths only (orthographic by size and aspect on the 1080x1920
// Screen, or perspective by field of view). Camera.main = first enabled active camera tagged "MainCamera",
// else the first enabled active camera.
using System;

namespace UnityEngine
{

    public class Camera : Behaviour
    {
        /// <summary>
        /// Starts orthographic here; Unity's cameras start in perspective.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        /// <summary>
        /// Read-only screen ratio here; in Unity, aspect can also be set.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;
        public int pixelHeight => Screen.height;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var go in Engine.s_Objects.ToArray())
                {
                    if (!go || !go.activeInHierarchy) continue;
                    var c = go.GetComponent<Camera>();
                    if (c == null || !c.enabled) continue;
                    if (go.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                // The untagged fallback is this stub's own; Unity's Camera.main gives null when no
                // enabled camera is tagged MainCamera.
                return first;
            }
        }


        // Half extents of the view at distance z in front of the camera.
        Vector2 Half(float z) => orthographic
            ? new Vector2(orthographicSize * aspect, orthographicSize)
            : new Vector2(z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * aspect, z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f));

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var h = Half(v.z);
            var local = new Vector3((v.x * 2f - 1f) * h.x, (v.y * 2f - 1f) * h.y, v.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            var h = Half(local.z);
            return new Vector3(local.x / h.x * 0.5f + 0.5f, local.y / h.y * 0.5f + 0.5f, local.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Ray ScreenPointToRay(Vector3 p)
        {
            var near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            var dir = orthographic ? transform.forward : (near - transform.position).normalized;
            return new Ray(near, dir);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) => origin + direction * d;
    }
}
