// Stand-in for UnityEngine.Object: names, fake-null (a destroyed object equals null), Instantiate, Destroy
// and DontDestroyOnLoad.
namespace UnityEngine
{

    public class Object
    {
        static int s_NextId;
        int m_Id = ++s_NextId;
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get => m_Name; set => m_Name = value; }

        static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : (o == null && m_Destroyed);
        public override int GetHashCode() => m_Id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // A copy of a non-scene object (Material, Mesh, Sprite, ScriptableObject...): all fields copied.
        internal virtual Object CloneAsset()
        {
            var c = (Object)MemberwiseClone();
            c.m_Id = ++s_NextId;
            return c;
        }

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Instantiate(original, parent, worldPositionStays);

        /// <summary>Destroys at the end of this frame (or t seconds of game time later).</summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.ScheduleDestroy(obj, t);
        /// <summary>
        /// allowDestroyingAssets is ignored here. Unity refuses to destroy an asset unless it is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => Engine.DestroyNow(obj);
        /// <summary>
        /// Empty in this stub. Unity moves the object's root into a scene that is kept across scene
        /// loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }
}
