// Stand-in for the Unity engine: the frame loop that the host drives, with time, input, coroutines and logging.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: it registers a builder for each scene build index, loads one
    /// and runs frames of 1/60 s, each with the keys held in it.
    /// </summary>
    public static class Engine
    {
        const float Step = 1f / 60f;
        const double Epsilon = 1e-5;
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int? sceneToLoad;
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double due;
        }

        /// <summary>The active objects of the loaded scene.</summary>
        public static IEnumerable<GameObject> Scene => objects.Where(o => o.live);

        /// <summary>An object outside the scene, to be copied by Instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            prefab.prefab = true;
            return prefab;
        }

        public static void Load(int index)
        {
            foreach (GameObject o in objects.ToList())
                Kill(o);
            destroys.Clear();
            routines.Clear();
            touching.Clear();
            sceneToLoad = null;
            scenes[index]();
        }

        /// <summary>Lets go of all keys, so that the next frame's keys are new presses.</summary>
        public static void Release() => held.Clear();

        public static void Frame(IEnumerable<KeyCode> keys)
        {
            // Each frame advances exactly 1/60 s times Time.timeScale, unlike Unity, whose
            // deltaTime is the measured length of the last frame.
            Time.deltaTime = Step * Time.timeScale;
            Time.now += Time.deltaTime;
            before = held;
            held = new HashSet<KeyCode>(keys);

            // No Awake or OnEnable is ever sent, unlike Unity. Start runs in the first frame an
            // object is live, ahead of that frame's triggers and Update.
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            Triggers();
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
                if (b.gameObject.live)
                    Call(b, "Update");
            foreach (Routine r in routines.ToList())
            {
                if (!r.owner.gameObject.live)
                    routines.Remove(r);
                else if (r.due <= Time.now + Epsilon)
                    Resume(r);
            }
            foreach (var d in destroys.ToList().Where(d => d.due <= Time.now + Epsilon))
            {
                destroys.Remove(d);
                Kill(d.obj);
            }
            if (sceneToLoad is int index)
                Load(index);
        }

        static List<MonoBehaviour> Behaviours() => Scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        // Sends a message that a script may declare privately, and prints what it throws.
        static void Call(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        // Each pair of circles that starts to overlap sends OnTriggerEnter2D to both objects, once.
        static void Triggers()
        {
            List<Collider2D> colliders = Scene.SelectMany(o => o.components.OfType<Collider2D>()).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    float reach = a.radius + b.radius;
                    if (a.gameObject == b.gameObject || d.x * d.x + d.y * d.y > reach * reach)
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    Send(a, b);
                    Send(b, a);
                }
            touching = now;
        }

        static void Send(Collider2D to, Collider2D other)
        {
            foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                Call(b, "OnTriggerEnter2D", other);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Resume(routine);
        }

        static void Resume(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message);
                more = false;
            }
            if (more)
                r.due = Time.now + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            else
                routines.Remove(r);
        }

        internal static void Destroy(Object obj, float t) => destroys.Add((obj, Time.now + t));

        static void Kill(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
                return;
            obj.destroyed = true;
            if (obj is GameObject o)
            {
                foreach (Component c in o.components)
                    c.destroyed = true;
                foreach (Transform child in o.transform.children.ToList())
                    Kill(child.gameObject);
                o.transform.parent?.children.Remove(o.transform);
                objects.Remove(o);
            }
            else if (obj is Component c)
                c.gameObject.components.Remove(c);
        }
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Input
    {
        // True in the first frame of a hold.
        public static bool GetKeyDown(KeyCode key) => Engine.held.Contains(key) && !Engine.before.Contains(key);

        /// <summary>
        /// Keys give -1, 0 or 1 at once, unlike Unity's keyboard axes, which ease toward those
        /// values. Any name but "Horizontal" reads the vertical keys, where Unity throws for an
        /// axis it does not know.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D)
            : Axis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);

        static float Axis(KeyCode less, KeyCode lessToo, KeyCode more, KeyCode moreToo) => Held(more, moreToo) - Held(less, lessToo);

        static int Held(KeyCode key, KeyCode keyToo) => Engine.held.Contains(key) || Engine.held.Contains(keyToo) ? 1 : 0;
    }

    public enum KeyCode { Space, LeftArrow, RightArrow, UpArrow, DownArrow, A, D, W, S, R, Q, Escape }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }
}
