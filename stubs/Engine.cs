// Stand-in for Unity's player loop: the running scene, its frame in Unity's order and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: the example registers a builder for each scene and runs frames.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static string next_scene;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static GameObject hovered;

        public static void Start(string scene)
        {
            Time.time = 0f;
            Time.timeScale = 1f;
            Load(scene);
        }

        public static GameObject Find(string name) => objects.FirstOrDefault(g => g.name == name);

        /// <summary>
        /// Takes an object built in the scene out of it, to be copied by Instantiate only.
        /// </summary>
        public static GameObject Prefab(GameObject original)
        {
            objects.RemoveAll(original.Hierarchy().Contains);
            return original;
        }

        /// <summary>
        /// Runs one frame of the given length, with the mouse button that went down in it (-1 for none).
        /// </summary>
        public static void Frame(float seconds, int button = -1)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.button_down = button;
            foreach (var b in Behaviours().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            Touch();
            Mouse();
            foreach (var b in Behaviours().Where(b => b.enabled && b.started))
                Send(b, "Update");
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(due);
                if (due.owner)
                    Send(due.owner, due.method);
            }
            Input.button_down = -1;
            foreach (var g in doomed.SelectMany(g => g.Hierarchy()).ToList())
            {
                g.destroyed = true;
                objects.Remove(g);
            }
            doomed.Clear();
            if (next_scene != null)
                Load(next_scene);
        }

        static void Load(string scene)
        {
            foreach (var g in objects)
                g.destroyed = true;
            objects.Clear();
            invokes.Clear();
            touching.Clear();
            hovered = null;
            next_scene = null;
            Console.WriteLine("scene " + scene);
            scenes[scene]();
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        internal static List<Collider2D> Colliders() => objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Collider2D>()).Where(c => c != null).ToList();

        /// <summary>
        /// OnTriggerEnter2D on both objects when two colliders begin to overlap.
        /// </summary>
        static void Touch()
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            var colliders = Colliders();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    if (!a.Touches(b.transform.position, b.radius))
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
            touching = now;
        }

        /// <summary>
        /// The object under the mouse is the one with the nearest centre among the colliders holding it.
        /// </summary>
        static void Mouse()
        {
            var point = Input.mousePosition;
            var under = Colliders().Where(c => c.Touches(point, 0f)).OrderBy(c => (c.transform.position - point).magnitude).FirstOrDefault()?.gameObject;
            if (under != hovered)
            {
                if (hovered)
                    SendAll(hovered, "OnMouseExit");
                hovered = under;
                if (under)
                    SendAll(under, "OnMouseEnter");
            }
            if (!hovered)
                return;
            SendAll(hovered, "OnMouseOver");
            if (Input.button_down == 0)
                SendAll(hovered, "OnMouseDown");
        }

        static void SendAll(GameObject target, string message, params object[] args)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>().ToList())
                Send(b, message, args);
        }

        /// <summary>
        /// Calls a script's message by name, private ones too; an exception is printed and the frame goes on.
        /// </summary>
        public static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(b, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }
}
