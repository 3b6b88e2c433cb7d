// Stand-in for Unity's UnityEngine.Object, GameObject and Component family: only the members the game's
// scripts, the Cardboard stand-ins and the example call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.m_destroyed;
            bool bNull = b is null || b.m_destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be cloned here. Any other Object, such as a component, fails
            // the cast with an InvalidCastException, whereas Unity clones a component's GameObject
            // and returns the matching component of the copy.
            return (T)(Object)((GameObject)(Object)original).Clone();
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.m_components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        private bool m_active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public string tag { get; set; } = "Untagged";

        public Transform transform
        {
            get { return (Transform)m_components[0]; }
        }

        public bool activeInHierarchy
        {
            get { return m_active && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes. Unity also calls OnEnable or OnDisable on the object's scripts,
        /// which this stub never does.
        /// </summary>
        public void SetActive(bool value)
        {
            m_active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity runs Awake on a script as soon as it is added, and OnEnable too when the
            // object is active. This stub only attaches the instance.
            T component = new T();
            component.m_gameObject = this;
            m_components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return m_components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            foreach (Transform child in transform.m_children)
            {
                if (found == null)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        public static GameObject Find(string name)
        {
            // The name is compared whole. A path such as "a/b", which Unity's Find resolves
            // through the hierarchy, finds nothing here.
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, unlike Unity, which throws a
            // UnityException.
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.m_children.SelectMany(c => c.gameObject.Tree()));
        }

        // Deep copy with children and components; references inside the original point into the copy.
        internal GameObject Clone()
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(null, map);
            copy.name = name + "(Clone)";
            foreach (Component component in map.Values.OfType<Component>())
            {
                for (System.Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value is Object reference && map.TryGetValue(reference, out Object mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                        else if (value is Object[] array)
                        {
                            Object[] copied = (Object[])array.Clone();
                            for (int i = 0; i < copied.Length; ++i)
                            {
                                if (copied[i] is Object item && map.TryGetValue(item, out Object mappedItem))
                                {
                                    copied[i] = mappedItem;
                                }
                            }
                            field.SetValue(component, copied);
                        }
                    }
                }
            }
            return copy;
        }

        private GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.m_active = m_active;
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.m_parent = parent;
            parent?.m_children.Add(copy.transform);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.forward = transform.forward;
            foreach (Component component in m_components.Skip(1))
            {
                Component copied = component.Copy();
                copied.m_gameObject = copy;
                copy.m_components.Add(copied);
                map[component] = copied;
            }
            foreach (Transform child in transform.m_children)
            {
                child.gameObject.CopyTree(copy.transform, map);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.m_started = false;
            return copy;
        }

        public void StartCoroutine(System.Collections.IEnumerator routine)
        {
            Engine.StartRoutine(this, routine);
        }

        public void StopCoroutine(System.Collections.IEnumerator routine)
        {
            Engine.routines.RemoveAll(r => r.owner == this && r.iterator == routine);
        }
    }

    // Position, scale and facing; a child moves and scales with its parent, and rotation isn't modelled.
    public sealed class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        private Vector3 m_forward = new Vector3(0, 0, 1);

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 lossyScale
        {
            get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
            set
            {
                Vector3 offset = m_parent == null ? value : value - m_parent.position;
                Vector3 scale = m_parent == null ? Vector3.one : m_parent.lossyScale;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public Vector3 forward
        {
            get { return m_forward; }
            set { m_forward = value.normalized; }
        }

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 world = position;
                m_parent?.m_children.Remove(this);
                // Only the world position is kept. Unity's parent setter keeps world scale as
                // well, whereas here localScale stays the same, so the world scale becomes the new
                // parent's scale times it.
                m_parent = value;
                value?.m_children.Add(this);
                position = world;
            }
        }
    }
}
