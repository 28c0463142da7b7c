// Stands in for UnityEngine.GameObject: a real hierarchy with components, activation, tags, layers and look-ups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        Transform trans;
        internal bool activeSelf0 = true;
        internal string tag0 = "Untagged";
        internal bool inScene;
        internal bool keepOnLoad;
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        internal GameObject(string name, bool addToScene)
        {
            this.name = name;
            trans = new Transform();
            Attach(trans);
            if (addToScene)
            {
                inScene = true;
                Engine.scene.Add(this);
            }
        }

        public Transform transform
        {
            get { return trans; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelf0; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf0 && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
        }

        public bool isStatic { get; set; }

        public string tag
        {
            get { return tag0; }
            set
            {
                if (!Engine.tags.Contains(value))
                    throw new UnityException("Tag: " + value + " is not defined.");
                tag0 = value;
            }
        }

        public bool CompareTag(string t)
        {
            return tag0 == t;
        }

        internal bool Live
        {
            get { return inScene && !destroyed && !Engine.loading && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (activeSelf0 == value)
                return;
            bool was = inScene && !Engine.loading && activeInHierarchy;
            if (!value && was)
                Deactivate();
            activeSelf0 = value;
            if (value && Live)
                Activate();
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (Transform child in trans.children.ToArray())
                child.gameObject.SetActiveRecursively(state);
            SetActive(state);
        }

        // Sends Awake (once) and OnEnable down the active part of the hierarchy, as Unity does when an object turns on.
        internal void Activate()
        {
            if (!Live)
                return;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !activeInHierarchy)
                    continue;
                c.Wake();
            }
            foreach (Transform child in trans.children.ToArray())
                if (child.gameObject.activeSelf0)
                    child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (Transform child in trans.children.ToArray())
                if (child.gameObject.activeSelf0)
                    child.gameObject.Deactivate();
            foreach (Component c in components.ToArray())
                c.Sleep();
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        internal void ReplaceTransform(Transform t)
        {
            Transform old = trans;
            t.go = this;
            t.CopyState(old, o => o);
            components[components.IndexOf(old)] = t;
            trans = t;
            if (old.parent != null)
                old.parent.children[old.parent.children.IndexOf(old)] = t;
            t.parent = old.parent;
            foreach (Transform child in old.children)
            {
                child.parent = t;
                t.children.Add(child);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(trans is RectTransform))
                    ReplaceTransform(new RectTransform());
                return trans;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (Live)
                c.Wake();
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (Live)
                c.Sleep();
            c.Kill();
            components.Remove(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    found.Add((T)(object)c);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeSelf0)
                return;
            found.AddRange(GetComponents<T>());
            foreach (Transform child in trans.children)
                child.gameObject.Collect(found, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = trans; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour)
                    Messages.Send(c, methodName);
        }

        public static GameObject Find(string name)
        {
            // Only exact name matches are found here. Unity reads a name that contains '/' as a
            // path through the hierarchy, and this stub does not.
            foreach (GameObject go in Engine.SceneObjects())
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws a
            // UnityException.
            foreach (GameObject go in Engine.SceneObjects())
                if (go.tag0 == tag && go.activeInHierarchy)
                    return go;
            return null;
        }

        internal void DestroyNow()
        {
            if (destroyed)
                return;
            if (Live)
                Deactivate();
            foreach (Transform child in trans.children.ToArray())
                child.gameObject.DestroyNow();
            foreach (Component c in components.ToArray())
                c.Kill();
            if (trans.parent != null)
                trans.parent.children.Remove(trans);
            destroyed = true;
            Engine.scene.Remove(this);
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
