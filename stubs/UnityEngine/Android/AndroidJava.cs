// Stand-in for UnityEngine.AndroidJavaClass / AndroidJavaObject: the device without ads or billing.
// UnityPlayer.currentActivity is the device; ready checks answer false, a reward video answers
// onRewardVideoFailed (by SendMessage to the listener object, next frame); getPayConfig answers "";
// other calls print "[sdk] method(args)". Nothing ever answers paid or rewarded.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        static string s_Listener;

        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args)
        {
            string m = methodName.ToLowerInvariant();
            if (methodName == "setListenerObject") { s_Listener = args.Length > 0 ? args[0] as string : null; return; }
            Console.Out.WriteLine("[sdk] " + methodName + "(" + string.Join(", ", args.Select(a => a?.ToString() ?? "null")) + ")");
            if (m == "showrewardad") Answer("onRewardVideoFailed");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "getPayConfig" && typeof(T) == typeof(string)) return (T)(object)"";
            if (!methodName.StartsWith("is")) Call(methodName, args);
            return default;
        }

        static void Answer(string message)
        {
            string listener = s_Listener;
            Engine.Later(() =>
            {
                var go = listener != null ? GameObject.Find(listener) : null;
                if (go != null) go.SendMessage(message, "", SendMessageOptions.DontRequireReceiver);
            });
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string m_ClassName;
        public AndroidJavaClass(string className) : base(className) { m_ClassName = className; }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(m_ClassName + ".currentActivity");
            return default;
        }
    }
}
