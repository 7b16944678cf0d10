// Stand-in for the Unity engine (not the engine itself): objects, components, scripts and
// coroutines, written from what the game's scripts and the player call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    /// <summary>
    /// Base of everything the engine owns. A destroyed object compares equal to null, and using
    /// it throws.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public string name
        {
            get { ThrowIfDestroyed(); return objectName; }
            set { ThrowIfDestroyed(); objectName = value; }
        }

        internal void ThrowIfDestroyed()
        {
            if (destroyed)
                throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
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

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Copies a GameObject with its children and components into the current scene.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject;
            // Only a GameObject can be copied here, so any other Object, a component included,
            // throws ArgumentException. Unity also instantiates a component, by copying its
            // GameObject and returning the copy's matching component.
            if (source == null)
                throw new ArgumentException("Only a GameObject can be instantiated by this stand-in.");
            source.ThrowIfDestroyed();
            return (T)(Object)Host.Clone(source, source.transform.position, source.transform.rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject;
            if (source == null)
                throw new ArgumentException("Only a GameObject can be instantiated by this stand-in.");
            source.ThrowIfDestroyed();
            return (T)(Object)Host.Clone(source, position, rotation);
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Host.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            go.transform.root.gameObject.keptAcrossLoads = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;
        internal bool keptAcrossLoads;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Host.Register(this);
        }

        internal Transform trans => (Transform)components[0];

        public Transform transform { get { ThrowIfDestroyed(); return trans; } }

        public bool activeSelf { get { ThrowIfDestroyed(); return active; } }

        public bool activeInHierarchy { get { ThrowIfDestroyed(); return ActiveInHierarchy; } }

        /// <summary>
        /// A prefab belongs to no scene, so it is never active in one.
        /// </summary>
        internal bool ActiveInHierarchy => !destroyed && active && !prefab && (trans.parentTransform == null || trans.parentTransform.owner.ActiveInHierarchy);

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        public void SetActive(bool value)
        {
            ThrowIfDestroyed();
            if (active == value)
                return;
            bool was = ActiveInHierarchy;
            active = value;
            if (ActiveInHierarchy != was)
                Host.ActivationChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            ThrowIfDestroyed();
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(required.m_Type0) == null)
                    AddComponent(required.m_Type0);
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (ActiveInHierarchy)
                Host.Added(component);
            return component;
        }

        public T GetComponent<T>()
        {
            ThrowIfDestroyed();
            foreach (Component c in components)
            {
                if (c is T found)
                    return found;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            ThrowIfDestroyed();
            return components.Find(c => type.IsInstanceOfType(c));
        }

        /// <summary>
        /// Looks at this object first, then depth first through its active children.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null)
                return found;
            foreach (Transform child in trans.children)
            {
                if (!child.owner.ActiveInHierarchy)
                    continue;
                found = child.owner.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        /// <summary>
        /// Active objects only, in the loaded scene and those kept across loads.
        /// </summary>
        public static GameObject Find(string name)
        {
            // Matches the whole name only. Unity also takes a name containing '/' as a path and
            // walks down the hierarchy along it.
            return Host.objects.Find(go => go.ActiveInHierarchy && go.name == name);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { ThrowIfDestroyed(); return owner; } }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        /// <summary>
        /// Called on an engine component when its object becomes active in the scene.
        /// </summary>
        internal virtual void OnActivated() { }

        internal Component MemberwiseCopy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag in this stub: setting it runs no code. In Unity, enabling or disabling a
        /// Behaviour sends it OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// Base of the game's scripts. The engine sends them messages by name (Awake, Start, Update
    /// and the rest) and runs their coroutines.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine, null);
        }

        /// <summary>
        /// Starts a method of that name, private ones too. Only a coroutine started this way can be
        /// stopped by name.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Host.FindMethod(GetType(), methodName);
            return Host.StartCoroutine(this, (IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Host.StopCoroutine(routine);
        }

        public void StopCoroutine(string methodName)
        {
            Host.StopCoroutines(this, methodName);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local;
        Quaternion rot = Quaternion.identity;
        Vector3 scale = new Vector3(1, 1, 1);

        public Vector3 localPosition
        {
            get { ThrowIfDestroyed(); return local; }
            set { ThrowIfDestroyed(); local = value; }
        }

        public Vector3 position
        {
            // World position here is the parent's world position plus the local offset, so a
            // parent's rotation and scale change nothing; Unity applies the parent's full
            // transform. The setter subtracts the same sum.
            get { ThrowIfDestroyed(); return parentTransform == null ? local : parentTransform.position + local; }
            set { ThrowIfDestroyed(); local = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation
        {
            // The stored value is returned as the world rotation whatever the parents are. In
            // Unity, a child's world rotation combines its parents' rotations with its own local
            // one.
            get { ThrowIfDestroyed(); return rot; }
            set { ThrowIfDestroyed(); rot = value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale
        {
            get { ThrowIfDestroyed(); return scale; }
            set { ThrowIfDestroyed(); scale = value; }
        }

        /// <summary>
        /// Setting the parent keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { ThrowIfDestroyed(); return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Translate(Vector3 translation)
        {
            // Adds the offset straight to the world position. Unity's one-argument Translate moves
            // along the object's own axes, turned by its rotation.
            position = position + translation;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal int yieldFrame;
        internal float resumeAt = float.NaN;
        internal Coroutine waitingFor;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
