// Stand-in for Unity's services and small components that the game's scripts call: time, input,
// PlayerPrefs (kept in memory), the log, box-collider ray casts, scene loading, cameras, animators,
// audio, the UI components and the inspector attributes. Sound is printed, not played.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    /// <summary>Mouse button 0 and its position, set by the host; down and up last one frame.</summary>
    public static class Input
    {
        static bool held, down, up;
        public static Vector3 mousePosition { get; set; }
        public static void SetMouseButton(bool pressed)
        {
            down = pressed && !held;
            up = !pressed && held;
            held = pressed;
        }
        internal static void EndFrame() => down = up = false;
        /// <summary>
        /// The button argument is ignored, so every button reports the one button the host sets;
        /// Unity tracks each button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonUp(int button) => up;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public class Collider : Component { }

    /// <summary>Axis-aligned: the transform's rotation and scale are not applied.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                Vector3 c = box.transform.position + box.center, h = box.size / 2;
                // near starts at 0, so a ray starting inside a box hits it at distance 0; Unity's
                // Raycast doesn't detect colliders containing the origin.
                float near = 0, far = maxDistance;
                if (Slab(origin.x, d.x, c.x, h.x, ref near, ref far) && Slab(origin.y, d.y, c.y, h.y, ref near, ref far)
                    && Slab(origin.z, d.z, c.z, h.z, ref near, ref far) && (hitInfo.collider is null || near < hitInfo.distance))
                    hitInfo = new RaycastHit { point = origin + d * near, distance = near, collider = box };
            }
            return hitInfo.collider is not null;
        }

        static bool Slab(float o, float d, float c, float h, ref float near, ref float far)
        {
            if (MathF.Abs(d) < 1e-6f) return MathF.Abs(o - c) <= h;
            float t1 = (c - h - o) / d, t2 = (c + h - o) / d;
            near = MathF.Max(near, MathF.Min(t1, t2));
            far = MathF.Min(far, MathF.Max(t1, t2));
            return near <= far;
        }
    }

    public class Camera : Behaviour { }

    /// <summary>Keeps the last trigger set.</summary>
    public class Animator : Behaviour
    {
        public string trigger;
        public void SetTrigger(string name) => trigger = name;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play()
        {
            if (AudioListener.volume > 0) Debug.Log("(sound: " + clip + ")");
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
    }

    public class SpaceAttribute : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
        /// <summary>Completes over a few frames; an unknown name logs an error and gives null.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.Load(sceneName);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        Material instance;
        public Sprite sprite;
        public float fillAmount = 1;
        public Material material => instance ??= new Material();
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }
}
