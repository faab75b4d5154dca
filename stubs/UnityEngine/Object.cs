// Stand-in for the Unity engine (UnityEngine.CoreModule): objects, the hierarchy and components.
// Nothing is drawn; Host runs the scene and its frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool isDestroyed;
        string m_Name;

        public virtual string name { get { return this.m_Name; } set { this.m_Name = value; } }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.isDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static Object FindObjectOfType(Type type)
        {
            return Host.SceneObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components).FirstOrDefault(c => !c.isDestroyed && type.IsInstanceOfType(c));
        }

        /// <summary>
        /// The position and rotation are ignored in this stub, while Unity places the copy at them.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Host.Instantiate(original);
        }

        public static void Destroy(Object obj)
        {
            Host.pendingDestroy.Add(obj);
        }

        /// <summary>
        /// Marks the root of the object's hierarchy here; Unity only warns and does nothing for an
        /// object that is not itself a root.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            while (go.transform.parent != null)
                go = go.transform.parent.gameObject;
            go.keptOnLoad = true;
        }

        /// <summary>
        /// Returns only the name; Unity's ToString appends the type in parentheses.
        /// </summary>
        public override string ToString()
        {
            return this.name;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool inScene = true;
        internal bool keptOnLoad;

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            this.transform = new Transform();
            this.transform.gameObject = this;
            this.components.Add(this.transform);
            Host.roots.Add(this);
        }

        public bool activeSelf { get { return this.active; } }

        public bool activeInHierarchy
        {
            get { return this.active && (this.transform.parent == null ? this.inScene : this.transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool before = this.activeInHierarchy;
            this.active = value;
            Host.ActivityChanged(this, before);
        }

        public Component AddComponent(Type type)
        {
            Component c;
            Application.constructing = true;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                Application.constructing = false;
            }
            c.gameObject = this;
            this.components.Add(c);
            if (Host.building == 0)
                Host.Wake(this);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)this.AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return this.GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return this.components.Where(c => !c.isDestroyed).OfType<T>().ToArray();
        }

        /// <summary>
        /// Searches inactive children too, unlike Unity's overload without arguments, which only
        /// returns components on active objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = this.GetComponent<T>();
            for (int i = 0; found == null && i < this.transform.childCount; i++)
                found = this.transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            return found;
        }

        /// <summary>An active object by name, or by a path "A/B" from an active object named A.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in Host.SceneObjects().Where(o => o.activeInHierarchy && o.name == parts[0]))
            {
                Transform t = go.transform;
                for (int i = 1; t != null && i < parts.Length; i++)
                    t = t.children.FirstOrDefault(c => c.gameObject.activeSelf && c.name == parts[i]);
                if (t != null)
                    return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return this.gameObject.transform; } }

        public override string name { get { return this.gameObject.name; } set { this.gameObject.name = value; } }

        public T GetComponent<T>() { return this.gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return this.gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return this.gameObject.GetComponentInChildren<T>(); }
    }

    public sealed class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent { get { return this.m_Parent; } set { this.SetParent(value); } }
        public int childCount { get { return this.children.Count; } }
        public Transform GetChild(int index) { return this.children[index]; }

        /// <summary>
        /// localPosition is kept as it is, as if worldPositionStays were false; Unity's
        /// one-argument SetParent keeps the world position instead.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            bool before = this.gameObject.activeInHierarchy;
            if (this.m_Parent != null)
                this.m_Parent.children.Remove(this);
            else
                Host.roots.Remove(this.gameObject);
            this.m_Parent = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            else
                Host.roots.Add(this.gameObject);
            Host.ActivityChanged(this.gameObject, before);
        }
    }

    public class Behaviour : Component
    {
        internal bool awoken, started, live;

        /// <summary>
        /// A plain property in this stub, so changing it calls no OnEnable or OnDisable, as Unity
        /// does.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Host.coroutines.Add(c);
            Host.Resume(c);
            return c;
        }

        public void StopAllCoroutines()
        {
            Host.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Host.time + time });
        }

        public void CancelInvoke(string methodName)
        {
            Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored here; Unity adds the required component when this class is added to
        /// an object.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }
}
