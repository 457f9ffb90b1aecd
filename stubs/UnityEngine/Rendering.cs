// Stand-ins for Unity's rendering and animation components (Unity is not on this machine): they keep
// state only; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Canvas : Behaviour { }
    public class CanvasRenderer : Component { }
    public class MeshFilter : Component { }
    public class MeshRenderer : Behaviour { }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    /// <summary>Blank placeholder art: a name only.</summary>
    public class Sprite : Object { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class LineRenderer : Behaviour
    {
        Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get => points.Length;
            set => System.Array.Resize(ref points, value);
        }

        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
    }

    /// <summary>SetTrigger switches to the state of that name at once; normalizedTime counts one per second from the switch.</summary>
    public class Animator : Behaviour
    {
        string state = "";
        float since = float.NaN;

        public void SetTrigger(string name)
        {
            state = name;
            since = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (float.IsNaN(since))
                since = Time.time;
            return new AnimatorStateInfo(state, Time.time - since);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string name;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            this.name = name;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }
        public bool IsName(string n) => n == name;
    }

    public static class Gizmos
    {
        public static readonly List<(Vector3 from, Vector3 to, Color color)> lines = new List<(Vector3, Vector3, Color)>();
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((from, to, color));
    }
}
