// The host's part of the plain stand-in for the Unity engine (Unity is not on this machine): the start
// and the tests drive the game through it, frame by frame, as Unity's player loop would.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;

        /// <summary>Points the stand-in at a user-data folder (PlayerPrefs and other saved files).</summary>
        public static void Init(string userDataDir)
        {
            Directory.CreateDirectory(userDataDir);
            Application.persistentDataPath = userDataDir;
        }

        /// <summary>Lays out Scenes/&lt;name&gt;.json in play mode.</summary>
        public static void LoadScene(string name)
        {
            Application.isPlaying = true;
            World.LoadScene(name);
        }

        /// <summary>Lays out a scene as the editor would: only [ExecuteInEditMode] components get messages.</summary>
        public static void LoadEditorScene(string name)
        {
            Application.isPlaying = false;
            World.LoadScene(name);
        }

        /// <summary>One frame: Start, Update, coroutines, trigger contacts, onPreUpdate, agents, tweens,
        /// LateUpdate, destroys, then a scene load asked for during the frame.</summary>
        public static void Frame()
        {
            Time.Advance(FrameTime);
            foreach (MonoBehaviour b in World.Active<MonoBehaviour>())
                if (b.m_Awoken && !b.m_Started && b.isActiveAndEnabled)
                {
                    b.m_Started = true;
                    World.Send(b, "Start");
                }
            Broadcast("Update");
            World.StepCoroutines();
            Physics.Step();
            if (Application.isPlaying)
                AI.NavMesh.onPreUpdate?.Invoke();
            AI.NavMeshAgent.Step(Time.deltaTime);
            DG.Tweening.DOTween.Step(Time.deltaTime);
            Broadcast("LateUpdate");
            World.ProcessDestroys();
            if (World.pendingScene != null)
            {
                string scene = World.pendingScene;
                World.pendingScene = null;
                World.LoadScene(scene);
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in World.Active<MonoBehaviour>())
                if (b.m_Started && b.isActiveAndEnabled)
                    World.Send(b, message);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
                Frame();
        }

        /// <summary>A press on a world point: mouse button 0 held for one frame at its screen position.</summary>
        public static void Tap(Vector3 worldPoint)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(worldPoint);
            Input.mouseHeld = true;
            Frame();
            Input.mouseHeld = false;
        }

        /// <summary>Clicks the Button on the active object of that name; false when there is none or it is disabled.</summary>
        public static bool Press(string objectName)
        {
            foreach (UI.Button b in World.Active<UI.Button>())
                if (b.name == objectName)
                {
                    b.onClick.Invoke();
                    return true;
                }
            return false;
        }

        /// <summary>A key released: Input.GetKeyUp sees it during the next frame.</summary>
        public static void KeyUp(KeyCode key)
        {
            Input.keyUp = key;
            Frame();
            Input.keyUp = KeyCode.None;
        }

        /// <summary>Calls OnDrawGizmos on every enabled behaviour; the lines land in Gizmos.lines.</summary>
        public static void DrawGizmos()
        {
            Gizmos.lines.Clear();
            foreach (MonoBehaviour b in World.Active<MonoBehaviour>())
                World.Send(b, "OnDrawGizmos");
        }
    }
}
