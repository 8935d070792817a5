// Stand-in for UnityEngine.AudioClip: a named placeholder (no audio is played anywhere).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
    }
}
