// Part of the plain stand-in for the Unity engine (Unity is not on this machine): the scene's objects,
// message sending, coroutines, invokes, deferred destroys and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invoker> invokes = new List<Invoker>();
        static readonly List<Object> destroyQueue = new List<Object>();
        internal static string pendingScene;

        internal class Invoker
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float next, rate;
        }

        internal static List<GameObject> AllObjects()
        {
            var all = new List<GameObject>();
            foreach (GameObject g in roots.ToArray())
                Collect(g.transform, all);
            return all;
        }

        static void Collect(Transform t, List<GameObject> all)
        {
            all.Add(t.gameObject);
            foreach (Transform c in t.m_Children)
                Collect(c, all);
        }

        /// <summary>Enabled components of type T on active objects, in hierarchy order.</summary>
        internal static List<T> Active<T>() where T : Component
        {
            var list = new List<T>();
            foreach (GameObject g in AllObjects())
                if (g.activeInHierarchy)
                    foreach (Component c in g.m_Components)
                        if (c is T t && !c.m_Destroyed && (!(c is Behaviour b) || b.enabled))
                            list.Add(t);
            return list;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out MethodInfo found))
                return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.Name == name && m.GetParameters().Length == argc)
                    {
                        found = m;
                        break;
                    }
            methods[(type, name, argc)] = found;
            return found;
        }

        internal static bool Allowed(Component c) =>
            Application.isPlaying || c.GetType().IsDefined(typeof(ExecuteInEditMode), true);

        /// <summary>Calls the named message on the component; an exception is logged, as Unity does.</summary>
        internal static void Send(Component c, string name, params object[] args)
        {
            if (c.m_Destroyed || !Allowed(c))
                return;
            MethodInfo m = FindMethod(c.GetType(), name, args.Length);
            if (m == null)
                return;
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                // Unity logs an uncaught exception from a message as an exception with its stack
                // trace; this stub logs only the inner exception's text, as an error.
                Debug.LogError(e.InnerException.ToString());
            }
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || !Allowed(c))
                return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && mb.gameObject.activeInHierarchy)
                Send(mb, "OnEnable");
        }

        internal static void Activate(GameObject g)
        {
            foreach (Component c in g.m_Components.ToArray())
                if (g.activeInHierarchy)
                    Wake(c);
            foreach (Transform child in g.transform.m_Children.ToArray())
                if (child.gameObject.activeInHierarchy)
                    Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (Component c in g.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Awoken)
                {
                    StopCoroutines(mb);
                    if (mb.enabled)
                        Send(mb, "OnDisable");
                }
            foreach (Transform child in g.transform.m_Children.ToArray())
                if (child.gameObject.m_Active)
                    Deactivate(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Advance(co);
            if (!co.done)
                coroutines.Add(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            if (!co.routine.MoveNext())
            {
                co.done = true;
                return;
            }
            co.resumeFrame = Time.frameCount + 1;
            // Only WaitForSeconds waits on scaled time here, and any other yielded value resumes
            // on the next frame, including a nested coroutine, which Unity would run to its end
            // before resuming.
            co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)owner)
                    co.done = true;
        }

        internal static void StepCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                    continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy)
                    co.done = true;
                else if (Time.frameCount >= co.resumeFrame && Time.time >= co.resumeAt - 1e-4f)
                    Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Invoker inv in invokes.ToArray())
            {
                if (!inv.owner)
                {
                    invokes.Remove(inv);
                    continue;
                }
                if (!inv.owner.gameObject.activeInHierarchy || Time.time < inv.next - 1e-4f)
                    continue;
                inv.next += inv.rate;
                if (inv.rate <= 0)
                    invokes.Remove(inv);
                Send(inv.owner, inv.method);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj && !destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        internal static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch)
                    DestroyNow(o);
            }
        }

        /// <summary>
        /// Destroying a Transform is skipped silently here, while Unity refuses it and logs an
        /// error.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject g)
            {
                bool wasActive = g.activeInHierarchy;
                Transform t = g.transform;
                if (t.m_Parent != null)
                    t.m_Parent.m_Children.Remove(t);
                else
                    roots.Remove(g);
                Kill(g, wasActive);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                Retire(c, c.gameObject.activeInHierarchy);
                c.gameObject.m_Components.Remove(c);
            }
        }

        static void Kill(GameObject g, bool wasActive)
        {
            foreach (Component c in g.m_Components.ToArray())
                Retire(c, wasActive);
            g.m_Destroyed = true;
            foreach (Transform child in g.transform.m_Children.ToArray())
                Kill(child.gameObject, wasActive && child.gameObject.m_Active);
        }

        static void Retire(Component c, bool wasActive)
        {
            if (c is MonoBehaviour mb && mb.m_Awoken)
            {
                StopCoroutines(mb);
                if (wasActive && mb.enabled)
                    Send(mb, "OnDisable");
                Send(mb, "OnDestroy");
            }
            c.m_Destroyed = true;
        }

        /// <summary>A live copy of a prefab, laid out again from its layout file.</summary>
        internal static GameObject Copy(GameObject original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            // Unity can instantiate any GameObject, but this stub copies only GameObjects loaded
            // from a layout file and throws for any other, such as one built in code or placed in
            // a scene.
            if (!original.m_HasLayout)
                throw new NotSupportedException("Only prefabs read from layout files can be instantiated: " + original.name);
            GameObject g = Layout.Build(original.m_Layout);
            g.m_Transform.m_Parent = parent;
            if (parent != null)
                parent.m_Children.Add(g.m_Transform);
            else
                roots.Add(g);
            if (position.HasValue)
                g.transform.position = position.Value;
            if (rotation.HasValue)
                g.transform.rotation = rotation.Value;
            MakeLive(g);
            return g;
        }

        static void MakeLive(GameObject g)
        {
            SetLive(g);
            if (g.activeInHierarchy)
                Activate(g);
        }

        static void SetLive(GameObject g)
        {
            g.m_IsAsset = false;
            foreach (Transform c in g.transform.m_Children)
                SetLive(c.gameObject);
        }

        /// <summary>Destroys every object not kept with DontDestroyOnLoad and lays out Scenes/&lt;name&gt;.json.</summary>
        internal static void LoadScene(string name)
        {
            foreach (GameObject g in roots.ToArray())
                if (!g.m_DontDestroy)
                    DestroyNow(g);
            destroyQueue.RemoveAll(o => !o);
            Physics.contacts.Clear();
            string file = Path.Combine(Application.dataPath, "Scenes", name + ".json");
            var built = new List<GameObject>();
            foreach (System.Text.Json.JsonElement node in Layout.Read(file).EnumerateArray())
            {
                GameObject g = Layout.Build(node);
                roots.Add(g);
                built.Add(g);
            }
            foreach (GameObject g in built)
                SetLive(g);
            foreach (GameObject g in built)
                if (g.activeInHierarchy)
                    Activate(g);
        }
    }
}
