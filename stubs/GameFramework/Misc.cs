// Stand-in for UnityGameFramework.Runtime's UnityExtension helpers (kept in the global namespace:
// the game calls them from files that do not import UnityGameFramework.Runtime), and for the
// types the game's copies of UGF's web-request event args and AvoidJIT name:
// GameFramework.WebRequest's event args, UGF's internal WWWFormInfo and GameFramework.Network's
// Packet. Nothing sends web requests or packets here, so nothing makes those event args or a
// WWWFormInfo.
using UnityEngine;

public static class UnityExtension
{
    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        if (component == null)
        {
            component = gameObject.AddComponent<T>();
        }

        return component;
    }

    public static void SetPositionX(this Transform transform, float newValue)
    {
        Vector3 v = transform.position;
        v.x = newValue;
        transform.position = v;
    }

    public static void SetPositionY(this Transform transform, float newValue)
    {
        Vector3 v = transform.position;
        v.y = newValue;
        transform.position = v;
    }

    public static void SetPositionZ(this Transform transform, float newValue)
    {
        Vector3 v = transform.position;
        v.z = newValue;
        transform.position = v;
    }

    public static void SetLocalPositionX(this Transform transform, float newValue)
    {
        Vector3 v = transform.localPosition;
        v.x = newValue;
        transform.localPosition = v;
    }
}

namespace GameFramework.Network
{
    public abstract class Packet
    {
    }
}

namespace GameFramework.WebRequest
{
    public sealed class WebRequestStartEventArgs
    {
        public int SerialId { get; private set; }

        public string WebRequestUri { get; private set; }

        public object UserData { get; private set; }
    }

    public sealed class WebRequestSuccessEventArgs
    {
        public int SerialId { get; private set; }

        public string WebRequestUri { get; private set; }

        public object UserData { get; private set; }

        public byte[] GetWebResponseBytes()
        {
            return null;
        }
    }

    public sealed class WebRequestFailureEventArgs
    {
        public int SerialId { get; private set; }

        public string WebRequestUri { get; private set; }

        public string ErrorMessage { get; private set; }

        public object UserData { get; private set; }
    }
}

namespace UnityGameFramework.Runtime
{
    internal sealed class WWWFormInfo
    {
        public object UserData { get; private set; }
    }
}
