// Stand-in for the Unity engine (not Unity itself): the object tree, components and scripts that
// the game's scripts use. Lifecycle messages, frames and scenes are run by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity overloads == so that a destroyed object compares equal to null; this stub has no such
    /// operator, so a destroyed object stays non-null.
    /// </summary>
    public class Object
    {
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// Unity can instantiate any Object, including a component; in this stub anything other
        /// than a GameObject fails with an InvalidCastException.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)EngineHost.Clone((GameObject)(Object)original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)(Object)EngineHost.Clone((GameObject)(Object)original, parent);
        }

        /// <summary>Destroys a GameObject at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            EngineHost.Destroy(obj);
        }

        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, asset, destroyed;

        public Transform transform { get; private set; }

        /// <summary>A new object in the current scene; a RectTransform among the types replaces its Transform.</summary>
        public GameObject(string name, params Type[] components) : this(Array.IndexOf(components, typeof(RectTransform)) >= 0, name)
        {
            EngineHost.AddRoot(this);
            foreach (Type t in components)
            {
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
            }
        }

        /// <summary>An object outside any scene, as Instantiate builds its copies.</summary>
        internal GameObject(bool rect, string name)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroyed) return false;
                Transform p = transform.parent;
                return p == null ? !asset : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            EngineHost.Refresh(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !asset) EngineHost.Register(mb);
            EngineHost.Refresh(this);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject != null) EngineHost.Refresh(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableSent;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }

        /// <summary>Stops the coroutines of this script that were started from the method of that name.</summary>
        public void StopCoroutine(string methodName)
        {
            // Unity's string overload only stops coroutines that were started by name; this stub
            // also stops ones started from an IEnumerator when the iterator's method has that
            // name.
            EngineHost.StopCoroutine(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition { get; set; }

        /// <summary>
        /// Unlike Unity, the parent's rotation and scale are ignored: world position is only the
        /// sum of the local offsets up the chain.
        /// </summary>
        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public int childCount { get { return children.Count; } }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (_parent != null) _parent.children.Remove(this);
            else EngineHost.RemoveRoot(gameObject);
            _parent = newParent;
            if (_parent != null) _parent.children.Add(this);
            else EngineHost.AddRoot(gameObject);
            if (worldPositionStays) position = world;
            EngineHost.Refresh(gameObject);
        }

        internal void AttachRaw(Transform newParent)
        {
            _parent = newParent;
            newParent.children.Add(this);
        }

        internal void DetachRaw()
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = null;
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        /// <summary>Walks a copy of the children, so destroying them while walking is safe.</summary>
        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public enum RuntimeInitializeLoadType { AfterSceneLoad = 0, BeforeSceneLoad = 1 }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType { get; private set; }

        public RuntimeInitializeOnLoadMethodAttribute() : this(RuntimeInitializeLoadType.AfterSceneLoad) { }

        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType)
        {
            this.loadType = loadType;
        }
    }
}
