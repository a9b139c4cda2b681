// Stand-in for Unity's objects and components: plain C# objects in one running scene, no rendering.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string own_name;
        internal bool destroyed;

        public virtual string name { get => own_name; set => own_name = value; }

        /// <summary>
        /// False when null or destroyed, as Unity's objects convert.
        /// </summary>
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object x, Object y) => x ? ReferenceEquals(x, y) : !y;
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>
        /// Copies a prefab with its components and children into the running scene; each copy wakes.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored here, whereas Unity's Instantiate applies it to the
            // copy.
            var copy = Copy(original, null);
            copy.transform.position = position;
            foreach (var b in copy.Hierarchy().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                Engine.Send(b, "Awake");
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name + (parent ? "" : "(Clone)")) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.parent = parent;
            foreach (var c in original.components)
                copy.components.Add(c.CopyTo(copy));
            foreach (var child in original.transform.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }

        /// <summary>
        /// Removes the object, with its children, at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject o) => Engine.doomed.Add(o);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        bool active_self = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeSelf => active_self;
        public bool activeInHierarchy => active_self && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// This only sets the flag: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active_self = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            // Awake runs at once even on an inactive object, whereas Unity waits until the object
            // is first active.
            if (c is MonoBehaviour b)
                Engine.Send(b, "Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => Hierarchy().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

        internal IEnumerable<GameObject> Hierarchy() => transform.children.SelectMany(c => c.gameObject.Hierarchy()).Prepend(this);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found)
                    return found;
            return default;
        }

        internal virtual Component CopyTo(GameObject owner)
        {
            // MemberwiseClone is shallow, so a copy shares lists and arrays with the original and
            // keeps references to the original's objects. Unity's Instantiate gives the copy its
            // own serialized lists and points references within the copied hierarchy at the copy.
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Transform : Component
    {
        Vector3 own_position;
        Transform own_parent;
        internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// World position; moving a transform moves its children with it.
        /// </summary>
        public Vector3 position
        {
            get => own_position;
            set
            {
                foreach (var c in children)
                    c.position += value - own_position;
                own_position = value;
            }
        }

        public Transform parent
        {
            get => own_parent;
            set
            {
                own_parent?.children.Remove(this);
                own_parent = value;
                own_parent?.children.Add(this);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;

        internal override Component CopyTo(GameObject owner)
        {
            var c = (Behaviour)base.CopyTo(owner);
            c.started = false;
            return c;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Calls the named method of this script after delay seconds of scaled time.
        /// </summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        /// <summary>
        /// Whether a call of the named method of this script is still waiting.
        /// </summary>
        public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.owner == this && i.method == methodName);
    }
}
