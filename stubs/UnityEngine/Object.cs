// Stand-in for UnityEngine.Object (Unity is not on this machine). A destroyed object compares equal
// to null, as in Unity; Destroy takes effect at the end of the frame.
namespace UnityEngine
{
    /// <summary>
    /// Mimics Unity's null rules, where an object flagged destroyed equals null and tests false,
    /// and copies whole GameObjects through World for Instantiate.
    /// </summary>
    public class Object
    {
        internal bool m_Destroyed;
        string m_Name;

        public virtual string name { get => m_Name; set => m_Name = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : IsNull(this) && o == null;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Gives the name alone here; Unity also appends the type in parentheses.
        /// </summary>
        public override string ToString() => name;

        /// <summary>A copy of a prefab (laid out again from its layout file) or of a scene object.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject copy = World.Copy(AsGameObject(original), parent, null, null);
            return Pick(copy, original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject copy = World.Copy(AsGameObject(original), parent, position, rotation);
            return Pick(copy, original);
        }

        static GameObject AsGameObject(Object o)
        {
            if (o is GameObject g) return g;
            if (o is Component c) return c.gameObject;
            throw new System.ArgumentException("The Object you want to instantiate is null.");
        }

        static T Pick<T>(GameObject copy, T original) where T : Object =>
            original is Component c ? (T)(Object)copy.GetComponent(c.GetType()) : (T)(Object)copy;

        public static void Destroy(Object obj) { World.QueueDestroy(obj); }
        public static void DestroyImmediate(Object obj) { World.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = AsGameObject(target);
            g.transform.root.gameObject.m_DontDestroy = true;
        }
    }
}
