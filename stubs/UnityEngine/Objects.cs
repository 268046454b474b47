// Part of stubs/UnityEngine, the plain stand-in for the Unity engine (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        string mName = "";

        public string name
        {
            get { return this is Component ? ((Component)this).gameObject.name : mName; }
            set { if (this is Component) { ((Component)this).gameObject.name = value; } else { mName = value; } }
        }

        /// <summary>
        /// A copy of a GameObject with its components and children, or, for a component, of its
        /// GameObject, returning the copy's matching component.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            Component c = original as Component;
            GameObject source = c != null ? c.gameObject : (GameObject)original;
            GameObject copy = source.Clone(null);
            copy.name = source.name + "(Clone)";
            return c != null ? (Object)copy.mComponents[source.mComponents.IndexOf(c)] : copy;
        }

        // There are no scene loads in the stand-in, so every object is kept anyway.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        // For the host (stand-in only): the live GameObjects, or their components, of type T.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            // Inactive objects are listed too in this stub, unlike Unity, whose FindObjectsOfType
            // skips them.
            foreach (GameObject go in GameObject.mScene)
            {
                if (go is T)
                {
                    found.Add((T)(Object)go);
                }
                foreach (Component c in go.mComponents)
                {
                    if (c is T)
                    {
                        found.Add((T)(Object)c);
                    }
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Only references are compared, so unlike Unity, where a destroyed object equals null, an
        /// object made here never equals null; the bool conversion below follows the same rule.
        /// </summary>
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !ReferenceEquals(a, b); }
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> mScene = new List<GameObject>();
        internal List<Component> mComponents = new List<Component>();
        bool mActive = true;

        public int layer;
        public Transform transform { get; private set; }
        public bool activeSelf { get { return mActive; } }

        public GameObject(string name) : this(name, true) { }

        // Assets (Resources.Load) are not in the scene.
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            if (inScene)
            {
                mScene.Add(this);
            }
        }

        /// <summary>
        /// Only the flag changes in this stub; unlike Unity, no component gets OnEnable or
        /// OnDisable when the object is switched.
        /// </summary>
        public void SetActive(bool value) { mActive = value; }

        // Unity fills the inspector fields before Awake, so AddComponent calls no lifecycle method.
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            mComponents.Add(c);
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            return mComponents.Find(c => type.IsInstanceOfType(c));
        }

        public Component GetComponent(string type)
        {
            return mComponents.Find(c => c.GetType().Name == type);
        }

        public Component GetComponentInChildren(Type type)
        {
            Component[] all = GetComponentsInChildren(type);
            return all.Length > 0 ? all[0] : null;
        }

        // This object first, then its descendants depth first.
        public Component[] GetComponentsInChildren(Type type)
        {
            List<Component> found = mComponents.FindAll(c => type.IsInstanceOfType(c));
            foreach (Transform child in transform)
            {
                found.AddRange(child.gameObject.GetComponentsInChildren(type));
            }
            return found.ToArray();
        }

        /// <summary>
        /// Calls the method of that name on every component that has one, with value as its
        /// argument when it takes one.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in mComponents.ToArray())
            {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null)
                {
                    m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
                    received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.layer = layer;
            copy.mActive = mActive;
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            copy.transform.parent = parent;
            foreach (Component c in mComponents)
            {
                if (!(c is Transform))
                {
                    copy.Attach(c.Copy());
                }
            }
            foreach (Transform child in transform)
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        internal Component Copy() { return (Component)MemberwiseClone(); }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>
    /// Position and rotation are kept as given; a parent does not move its children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        Transform mParent;
        List<Transform> mChildren = new List<Transform>();

        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.FromForward(value); }
        }

        public Transform parent
        {
            get { return mParent; }
            set
            {
                if (mParent != null)
                {
                    mParent.mChildren.Remove(this);
                }
                mParent = value;
                if (mParent != null)
                {
                    mParent.mChildren.Add(this);
                }
            }
        }

        public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }
    }
}
