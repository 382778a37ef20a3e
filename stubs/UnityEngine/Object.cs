// Stand-in for the Unity engine: objects, components and transforms, as far as the game's scripts use them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;

        /// <summary>
        /// The rotation argument is ignored and no Awake runs on the copy, unlike Unity's
        /// Instantiate.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        // Live: in the scene, not destroyed and active, so it starts, updates, triggers and is found.
        internal bool live => !destroyed && activeInHierarchy && !Root.prefab;
        GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.live);

        public T AddComponent<T>() where T : Component, new() => Add(new T());

        T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Components on inactive children are included, unlike Unity's GetComponentsInChildren,
        /// which skips inactive objects by default.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public void SetActive(bool value) => activeSelf = value;

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.local = transform.local;
            copy.transform.angle = transform.angle;
            foreach (Component c in components.Where(c => !(c is Transform)))
                copy.Add(c.Clone());
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

        internal override Component Clone()
        {
            var copy = (MonoBehaviour)base.Clone();
            copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        // The position relative to the parent's, and the z rotation in degrees.
        internal Vector3 local;
        internal float angle;
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => _parent == null ? local : _parent.position + local;
            set => local = _parent == null ? value : value - _parent.position;
        }

        // A new parent keeps the world position, as in Unity.
        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 world = position;
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
                position = world;
            }
        }

        // Moves along the object's own axes, turned by its z rotation.
        public void Translate(Vector3 translation)
        {
            double r = angle * System.Math.PI / 180;
            float cos = (float)System.Math.Cos(r), sin = (float)System.Math.Sin(r);
            position += new Vector3(translation.x * cos - translation.y * sin, translation.x * sin + translation.y * cos, translation.z);
        }

        /// <summary>
        /// Only the z angle is kept: x and y rotations are dropped, unlike Unity, which turns about
        /// all three axes.
        /// </summary>
        public void Rotate(Vector3 eulers) => angle += eulers.z;
    }
}
