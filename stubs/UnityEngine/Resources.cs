// Stand-ins for UnityEngine.Resources, TextAsset and JsonUtility (Unity is not on this machine).
// Resources/<path>.json holds a prefab's layout, a level's text or a sprite atlas's sprite names.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>The asset at that path, or null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Application.dataPath, "Resources", path);
            if (typeof(T) == typeof(TextAsset))
            {
                foreach (string ext in new[] { ".json", ".txt" })
                    if (File.Exists(file + ext))
                        return (T)(Object)new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
                return null;
            }
            if (!File.Exists(file + ".json"))
                return null;
            if (typeof(T) == typeof(U2D.SpriteAtlas))
                return (T)(Object)new U2D.SpriteAtlas(Layout.Read(file + ".json").GetProperty("sprites"));
            if (!prefabs.TryGetValue(path, out GameObject prefab))
            {
                JsonElement node = Layout.Read(file + ".json");
                prefab = Layout.Build(node);
                prefab.m_Layout = node;
                prefab.m_HasLayout = true;
                prefabs[path] = prefab;
            }
            return prefab as T;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Unity's JsonUtility writes public fields and [SerializeField] private ones but never
        /// properties; System.Text.Json here also takes public properties and skips private fields.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
    }
}
