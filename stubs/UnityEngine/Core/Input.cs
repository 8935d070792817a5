// Stand-in for UnityEngine.Input: no real device; the touch stand-in sets mousePosition.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public static class Input
    {
        /// <summary>Set by the touch stand-in (screen pixels).</summary>
        public static Vector3 mousePosition { get; set; }
    }
}
