// Stand-in for the Unity engine's object model and frame loop: objects, components, transforms,
// the life cycle messages, Invoke, coroutines and scene loading, run by a host that registers the
// scene set-ups and steps the frames (Engine). Only what the game's scripts call is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        static bool Alive(Object o) => o is not null && !o.destroyed;
        // As in Unity, a destroyed object equals null and is false.
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || (a is null && !Alive(b)) || (b is null && !Alive(a));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override string ToString() => name;

        /// <summary>
        /// A delay of 0 destroys at once here, where Unity waits for the end of the frame, and
        /// unlike Unity no OnDisable or OnDestroy is sent.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.Later(null, t, () => Engine.Kill(obj));
        public static void DontDestroyOnLoad(Object obj) =>
            ((obj as Component)?.gameObject ?? (GameObject)obj).transform.root.gameObject.kept = true;
        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Engine.Activate(this, !was);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var c in components.ToArray()) received |= Engine.Call(c, methodName, out _);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// A name containing '/' is matched whole here, whereas Unity treats it as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);
        public void Invoke(string methodName, float time) => Engine.Later(this, time, () => Engine.Call(this, methodName, out _));
        public void StartCoroutine(string methodName)
        {
            Engine.Call(this, methodName, out object routine);
            StartCoroutine((IEnumerator)routine);
        }
        /// <summary>
        /// Unlike Unity, these return no Coroutine handle, so a running routine can't be kept or
        /// stopped.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    /// <summary>Position and rotation relative to the parent; the parent's scale is not applied.</summary>
    public class Transform : Component
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentT;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentT?.children.Remove(this);
                parentT = value;
                parentT?.children.Add(this);
                position = p;
                rotation = r;
            }
        }
        public Transform root => parentT is null ? this : parentT.root;
        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.position + parentT.rotation * localPosition;
            set => localPosition = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
        }
        public Quaternion rotation
        {
            get => parentT is null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// The host's side of the engine: the scene set-ups it registers, and the frames it steps.
    /// Objects made inside a set-up wake together when it ends, as a loaded scene's objects do.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string activeScene = "";
        static readonly List<MonoBehaviour> fresh = new List<MonoBehaviour>();
        static readonly List<(Object owner, float at, Action act)> timers = new List<(Object, float, Action)>();
        static readonly List<(MonoBehaviour owner, IEnumerator it, float at, int frame)> routines = new List<(MonoBehaviour, IEnumerator, float, int)>();
        static int building, frame;
        static AsyncOperation loading;
        static string loadingName;

        public static void Build(Action setup)
        {
            int first = objects.Count;
            building++;
            try { setup(); } finally { building--; }
            foreach (var g in objects.Skip(first).ToArray())
                if (g.transform.parent is null && g.activeInHierarchy) Activate(g, true);
        }

        /// <summary>Destroys every object and clears time, input, timers and the pending load.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) Kill(g);
            fresh.Clear(); timers.Clear(); routines.Clear();
            loading = null;
            activeScene = "";
            Time.time = 0;
            Time.timeScale = 1;
            Input.SetMouseButton(false);
            Input.EndFrame();
        }

        /// <summary>One frame: pending Starts, Updates, then due Invokes and coroutines.</summary>
        public static void Step(float dt)
        {
            frame++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            if (loading != null && (loading.progress += 0.34f) >= 1) SwitchScene();
            for (int i = 0; i < fresh.Count; i++)
            {
                var m = fresh[i];
                if (!m) fresh.RemoveAt(i--);
                else if (m.gameObject.activeInHierarchy) { fresh.RemoveAt(i--); m.started = true; Call(m, "Start", out _); }
            }
            foreach (var g in objects.ToArray())
                if (g && g.activeInHierarchy)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour m && m.started && m) Call(m, "Update", out _);
            foreach (var t in timers.ToArray())
                if (t.at <= Time.time && timers.Remove(t) && (t.owner is null || t.owner)) t.act();
            foreach (var r in routines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame < frame && r.at <= Time.time) { routines.Remove(r); Run(r.owner, r.it); }
            }
            Input.EndFrame();
        }

        internal static AsyncOperation Load(string name)
        {
            if (!Scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            loadingName = name;
            return loading = new AsyncOperation();
        }

        static void SwitchScene()
        {
            var op = loading;
            loading = null;
            foreach (var g in objects.ToArray()) if (!g.transform.root.gameObject.kept) Kill(g);
            activeScene = loadingName;
            Build(Scenes[loadingName]);
            op.progress = 1;
            op.isDone = true;
        }

        internal static void Later(Object owner, float delay, Action act)
        {
            if (delay <= 0) act();
            else timers.Add((owner, Time.time + delay, act));
        }

        internal static void Run(MonoBehaviour owner, IEnumerator it)
        {
            try
            {
                // Any yielded value other than WaitForSeconds, an AsyncOperation or a nested
                // IEnumerator included, waits one frame here; Unity waits for the operation or
                // runs the nested routine.
                if (it.MoveNext())
                    routines.Add((owner, it, it.Current is WaitForSeconds w ? Time.time + w.seconds : 0, frame));
            }
            catch (Exception e) { Debug.LogError(e); }
        }

        internal static void Kill(Object obj)
        {
            if (!obj) return;
            obj.destroyed = true;
            if (obj is GameObject g)
            {
                objects.Remove(g);
                foreach (var c in g.components) c.destroyed = true;
                foreach (var child in g.transform.children.ToArray()) Kill(child.gameObject);
                g.transform.parent?.children.Remove(g.transform);
            }
            else ((Component)obj).gameObject.components.Remove((Component)obj);
        }

        internal static void Activate(GameObject g, bool on)
        {
            if (building > 0) return;
            foreach (var c in g.components.ToArray())
                if (on) Wake(c);
                else Call(c, "OnDisable", out _);
            foreach (var child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject, on);
        }

        // Awake once, when first active in the hierarchy, then OnEnable; Start waits for the next frame.
        internal static void Wake(Component c)
        {
            if (building > 0 || !(c is MonoBehaviour m)) return;
            if (!m.awoken)
            {
                m.awoken = true;
                Call(m, "Awake", out _);
                fresh.Add(m);
            }
            Call(m, "OnEnable", out _);
        }

        /// <summary>Calls a method without parameters, whatever its access; an exception is logged, as Unity does.</summary>
        internal static bool Call(object target, string methodName, out object result)
        {
            result = null;
            var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method == null) return false;
            try { result = method.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            return true;
        }
    }
}
