// Stand-in for the Unity engine: time, input, cameras, sound, rendering, UI, text and scene loading.
// Nothing is drawn or heard; each part keeps the state that the scripts read and the host sets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public enum KeyCode
    {
        R,
        LeftShift,
        Space
    }

    /// <summary>Input state set by the host; the down and up edges last one frame.</summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetKey(KeyCode key, bool pressed) => Hold(key.ToString(), pressed);
        public static void SetMouseButton(int button, bool pressed) => Hold("mouse" + button, pressed);
        public static void SetButton(string name, bool pressed) => Hold(name, pressed);

        private static void Hold(string name, bool pressed)
        {
            if (pressed ? held.Add(name) : held.Remove(name))
            {
                (pressed ? down : up).Add(name);
            }
        }

        public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0f;
        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetMouseButtonDown(int button) => down.Contains("mouse" + button);
        public static bool GetMouseButtonUp(int button) => up.Contains("mouse" + button);
        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool anyKey => held.Count > 0;

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            EndFrame();
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        /// <summary>A square view with a fixed 60 degree field of view.</summary>
        public Ray ViewportPointToRay(Vector3 point)
        {
            // Unity takes the field of view from the camera's own fieldOfView and the aspect from
            // the screen, and starts the ray on the near clip plane rather than at the camera's
            // position.
            float half = MathF.Tan(MathF.PI / 6f);
            var local = new Vector3((point.x - 0.5f) * 2f * half, (point.y - 0.5f) * 2f * half, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        /// <summary>
        /// Once Play is called, isPlaying stays true in this stub, whereas in Unity it returns to
        /// false when the clip ends or the source is stopped.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// This stub emits nothing, unlike Unity's ParticleSystem.Play, which starts the system
        /// emitting.
        /// </summary>
        public void Play()
        {
        }
    }

    public class Material : Object
    {
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class SkinnedMeshRenderer : Component
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>No scene files exist: LoadScene records the scene asked for, and the host loads it.</summary>
    public static class SceneManager
    {
        public static int requested = -1;

        public static void LoadScene(int sceneBuildIndex) => requested = sceneBuildIndex;
    }
}

namespace UnityEngine.Playables
{
    /// <summary>Named by TeEndTVSKR's usings; nothing in it is used.</summary>
    public class PlayableDirector : Behaviour
    {
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
        public UnityEngine.Color color = new UnityEngine.Color(1, 1, 1);
    }
}
