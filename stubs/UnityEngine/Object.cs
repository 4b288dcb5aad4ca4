// Stand-in for the Unity engine: objects, components and prefab cloning, only as FiBOT's scripts use them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Clones the whole hierarchy; fields that pointed inside the original point at the clone.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var clone = original.Clone(map, parent);
            foreach (var copy in map.Values.OfType<MonoBehaviour>())
                copy.Remap(map);
            return clone;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var clone = Instantiate(original, parent);
            clone.transform.position = position;
            return clone;
        }

        /// <summary>
        /// Destroys at once and only a GameObject, unlike Unity, which also destroys components and
        /// waits until the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject)?.Destroy();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true, destroyed;
        public string tag;

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, Transform parent = null)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            transform.SetParent(parent);
            all.Add(this);
        }

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Any tag works here, while Unity throws for a tag not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => all.Find(g => g.tag == tag && g.activeInHierarchy);

        internal GameObject Clone(Dictionary<Object, Object> map, Transform parent)
        {
            var clone = new GameObject(name, parent) { tag = tag, active = active };
            clone.transform.position = transform.position;
            clone.transform.localScale = transform.localScale;
            map[this] = clone;
            map[transform] = clone.transform;
            foreach (var script in components.OfType<MonoBehaviour>())
                map[script] = clone.Add(script.Copy());
            foreach (var child in transform.children)
                child.gameObject.Clone(map, clone.transform);
            return clone;
        }

        internal void Destroy()
        {
            destroyed = true;
            all.Remove(this);
            transform.SetParent(null);
            foreach (var child in transform.children.ToArray())
                child.gameObject.Destroy();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// A plain field not tied to the parent, so moving a parent leaves its children in place,
        /// unlike Unity, where children follow.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Player.Run(routine);

        /// <summary>
        /// A shallow copy that also keeps the awoken and started flags, unlike Unity, where an
        /// active clone gets Awake and Start again.
        /// </summary>
        internal MonoBehaviour Copy() => (MonoBehaviour)MemberwiseClone();

        internal void Remap(Dictionary<Object, Object> map)
        {
            for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(this) is Object value && map.TryGetValue(value, out var copy))
                        field.SetValue(this, copy);
        }

        // Calls a script's message (Awake, Start, Update), private or public, as Unity does.
        internal void Send(string message)
        {
            try
            {
                GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }
}
