// Stand-in for UnityEngine.GameObject (Unity is not on this machine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_Active = true;
        internal bool m_IsAsset;          // a prefab read from Resources: not in the scene, sends no messages
        internal bool m_DontDestroy;
        internal System.Text.Json.JsonElement m_Layout;   // the layout a prefab was read from
        internal bool m_HasLayout;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }

        internal GameObject(string name, bool rect, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset)
                World.roots.Add(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy =>
            !m_IsAsset && !m_Destroyed && m_Active && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_Active == value)
                return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (!was && activeInHierarchy)
                World.Activate(this);
            else if (was && !activeInHierarchy)
                World.Deactivate(this);
        }

        public bool CompareTag(string t) => tag == t;

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    return c;
            return null;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy && !m_IsAsset)
                return default;
            object c = GetComponent(typeof(T));
            if (c != null)
                return (T)c;
            foreach (Transform child in m_Transform.m_Children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (activeInHierarchy)
                World.Wake(c);
            return c;
        }

        /// <summary>The first active object of that name in the scene.</summary>
        public static GameObject Find(string name)
        {
            // Only exact, whole names match here, so a name containing '/' is never treated as a
            // path; Unity walks the hierarchy for such a name.
            foreach (GameObject g in World.AllObjects())
                if (g.name == name && g.activeInHierarchy)
                    return g;
            return null;
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour)
                    World.Send(c, methodName, value);
        }
    }
}
