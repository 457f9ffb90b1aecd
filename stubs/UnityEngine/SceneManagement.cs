// Stand-ins for UnityEngine.SceneManagement and UnityEngine.U2D (Unity is not on this machine).
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Carried out at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => World.pendingScene = sceneName;
    }
}

namespace UnityEngine.U2D
{
    /// <summary>Sprite names only: the art is a blank placeholder.</summary>
    public class SpriteAtlas : Object
    {
        readonly HashSet<string> names = new HashSet<string>();

        internal SpriteAtlas(JsonElement sprites)
        {
            foreach (JsonElement s in sprites.EnumerateArray())
                names.Add(s.GetString());
        }

        public Sprite GetSprite(string name) => names.Contains(name) ? new Sprite { name = name } : null;
    }
}
