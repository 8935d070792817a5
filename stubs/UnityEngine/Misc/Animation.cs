// Stand-in for UnityEngine's legacy Animation and LayerMask. An Animation plays nothing; a view may give it
// clipLength and onEnd (Assets/VIEWS.md): Play then calls onEnd after clipLength seconds of game time, unless
// it loops. LayerMask knows Unity's built-in layers only.
using UnityEngine.Events;

namespace UnityEngine
{
    public enum WrapMode { Loop = 2, PingPong = 4 }

    public sealed class Animation : MonoBehaviour
    {
        public float clipLength = 1f;
        public UnityEvent onEnd = new UnityEvent();
        float m_Left = -1f;
        string m_Playing;

        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool Play(string name) { m_Playing = name; m_Left = clipLength; return true; }
        public void Stop() { m_Playing = null; }
        public void Stop(string name) { if (m_Playing == name) m_Playing = null; }

        void Update()
        {
            if (m_Playing == null) return;
            m_Left -= Time.deltaTime;
            if (m_Left > 1e-4f) return;
            if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong) { m_Left += clipLength; return; }
            m_Playing = null;
            onEnd.Invoke();
        }
    }

    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        public static int NameToLayer(string name) => System.Array.IndexOf(s_Names, name);
    }
}
