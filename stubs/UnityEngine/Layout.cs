// Part of the plain stand-in for the Unity engine (Unity is not on this machine): builds objects from
// the plain JSON layout files that take the place of Unity's scene and prefab files.
// An object: name, tag, layer, active, position, rotation (euler angles), scale (all local), components
// (by class name, with values for their public fields and properties) and children. A string given to
// an Object-typed field names another object of the same file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Layout
    {
        static readonly JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        internal static JsonElement Read(string file) => JsonDocument.Parse(File.ReadAllText(file), options).RootElement.Clone();

        /// <summary>The object tree of one layout node, not yet in the scene.</summary>
        internal static GameObject Build(JsonElement node)
        {
            var names = new Dictionary<string, GameObject>();
            var links = new List<Action>();
            GameObject g = Build(node, names, links);
            foreach (Action link in links)
                link();
            return g;
        }

        static GameObject Build(JsonElement node, Dictionary<string, GameObject> names, List<Action> links)
        {
            bool rect = false;
            if (node.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement c in comps.EnumerateArray())
                    rect |= c.GetProperty("type").GetString() == "RectTransform";
            var g = new GameObject(Str(node, "name", "GameObject"), rect, true);
            g.tag = Str(node, "tag", "Untagged");
            if (node.TryGetProperty("layer", out JsonElement layer)) g.layer = layer.GetInt32();
            if (node.TryGetProperty("active", out JsonElement active)) g.m_Active = active.GetBoolean();
            Transform t = g.transform;
            if (node.TryGetProperty("position", out JsonElement p)) t.localPosition = (Vector3)Convert(p, typeof(Vector3));
            if (node.TryGetProperty("rotation", out JsonElement r)) t.localRotation = Quaternion.Euler((Vector3)Convert(r, typeof(Vector3)));
            if (node.TryGetProperty("scale", out JsonElement s)) t.localScale = (Vector3)Convert(s, typeof(Vector3));
            names.TryAdd(g.name, g);
            if (comps.ValueKind == JsonValueKind.Array)
                foreach (JsonElement c in comps.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    if (typeName == "RectTransform")
                        continue;
                    var component = (Component)Activator.CreateInstance(FindType(typeName), true);
                    component.m_GameObject = g;
                    g.m_Components.Add(component);
                    foreach (JsonProperty value in c.EnumerateObject())
                        if (value.Name != "type")
                            Assign(component, value, names, links);
                }
            if (node.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray())
                {
                    GameObject cg = Build(child, names, links);
                    cg.m_Transform.m_Parent = t;
                    t.m_Children.Add(cg.m_Transform);
                }
            return g;
        }

        static string Str(JsonElement node, string key, string fallback) =>
            node.TryGetProperty(key, out JsonElement v) ? v.GetString() : fallback;

        static void Assign(Component target, JsonProperty value, Dictionary<string, GameObject> names, List<Action> links)
        {
            Type type = target.GetType();
            // Only public instance fields and writable public properties are set. Unity's
            // serializer also fills private [SerializeField] fields and never sets properties.
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
            FieldInfo field = type.GetField(value.Name, flags);
            PropertyInfo prop = field == null ? type.GetProperty(value.Name, flags) : null;
            if (field == null && (prop == null || !prop.CanWrite))
                throw new InvalidDataException(type.Name + " has no field " + value.Name);
            Type memberType = field != null ? field.FieldType : prop.PropertyType;
            Action<object> set = v => { if (field != null) field.SetValue(target, v); else prop.SetValue(target, v); };
            if (typeof(Object).IsAssignableFrom(memberType))
            {
                string other = value.Value.GetString();
                links.Add(() =>
                {
                    GameObject g = names[other];
                    set(memberType == typeof(GameObject) ? g : (object)g.GetComponent(memberType));
                });
            }
            else
                set(Convert(value.Value, memberType));
        }

        static object Convert(JsonElement v, Type type)
        {
            if (type == typeof(string)) return v.GetString();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type == typeof(int)) return v.GetInt32();
            if (type == typeof(float)) return v.GetSingle();
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
            var n = new List<float>();
            foreach (JsonElement e in v.EnumerateArray())
                n.Add(e.GetSingle());
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Count > 3 ? n[3] : 1);
            throw new InvalidDataException("No layout value for type " + type.Name);
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static bool loadedAll;

        /// <summary>A component class by name, in the stand-in or the game.</summary>
        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found))
                return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in SafeTypes(a))
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t))
                        return types[name] = t;
            if (loadedAll)
                throw new InvalidDataException("No component class " + name);
            loadedAll = true;
            foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); } catch (Exception) { }
            return FindType(name);
        }

        static Type[] SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException) { return Type.EmptyTypes; }
        }
    }
}
