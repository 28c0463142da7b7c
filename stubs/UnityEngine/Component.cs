// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour: messages by name, Invoke and coroutines on scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public bool CompareTag(string t)
        {
            return go.CompareTag(t);
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return go.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return go.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName)
        {
            go.SendMessage(methodName);
        }

        internal virtual bool IsEnabled
        {
            get { return true; }
        }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Messages.Send(this, "Awake");
                if (destroyed || !go.activeInHierarchy)
                    return;
            }
            if (IsEnabled)
                OnEnabled();
        }

        internal void Sleep()
        {
            if (awoken && IsEnabled)
                OnDisabled();
        }

        internal virtual void OnEnabled()
        {
            Messages.Send(this, "OnEnable");
        }

        internal virtual void OnDisabled()
        {
            Messages.Send(this, "OnDisable");
            // This stops the script's coroutines on any disable, including enabled = false. Unity
            // stops them only when the GameObject is deactivated or the script destroyed, so there
            // a disabled script's coroutines keep running.
            Engine.StopCoroutines(this);
        }

        internal void Kill()
        {
            if (destroyed)
                return;
            if (awoken)
                Messages.Send(this, "OnDestroy");
            destroyed = true;
            Engine.StopCoroutines(this);
            Engine.CancelInvokes(this, null);
        }

        // Copies the engine-side state that Instantiate must carry over; remap points references at their copies.
        internal virtual void CopyState(Component source, Func<object, object> remap)
        {
        }

        internal virtual void Tick(float dt)
        {
        }
    }

    public class Behaviour : Component
    {
        bool enabled0 = true;

        public bool enabled
        {
            get { return enabled0; }
            set
            {
                if (enabled0 == value)
                    return;
                bool live = awoken && go != null && go.Live;
                enabled0 = value;
                if (live)
                {
                    if (value)
                        OnEnabled();
                    else
                        OnDisabled();
                }
            }
        }

        internal override bool IsEnabled
        {
            get { return enabled0; }
        }

        public bool isActiveAndEnabled
        {
            get { return enabled0 && go.activeInHierarchy; }
        }

        internal override void CopyState(Component source, Func<object, object> remap)
        {
            enabled0 = ((Behaviour)source).enabled0;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.PendingInvoke { target = this, method = methodName, due = Time.time + time });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.PendingInvoke { target = this, method = methodName, due = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke()
        {
            Engine.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvokes(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.invokes.Exists(i => i.target == this && i.method == methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        internal bool endOfFrame;
        Coroutine child;
        float resumeTime;
        int resumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready
        {
            get
            {
                if (done || endOfFrame)
                    return false;
                if (child != null)
                    return child.done;
                return Time.time >= resumeTime && Time.frameCount >= resumeFrame;
            }
        }

        internal void Advance()
        {
            child = null;
            endOfFrame = false;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                done = true;
                return;
            }
            object y = routine.Current;
            if (y is IEnumerator)
                y = owner.StartCoroutine((IEnumerator)y);
            resumeTime = 0;
            resumeFrame = Time.frameCount + 1;
            if (y is Coroutine)
                child = (Coroutine)y;
            else if (y is WaitForSeconds)
                resumeTime = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is WaitForEndOfFrame)
                endOfFrame = true;
        }
    }

    // Finds and calls the game's message methods by name, as the engine does, whatever their visibility.
    static class Messages
    {
        static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo found;
            if (cache.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
            cache[key] = found;
            return found;
        }

        internal static bool Send(Component target, string name, params object[] args)
        {
            if (!(target is MonoBehaviour))
                return false;
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null)
                return false;
            try
            {
                object result = m.Invoke(m.IsStatic ? null : target, args);
                // This stub runs any message method that returns an IEnumerator as a coroutine,
                // Update included. Unity allows this only for some messages, such as Start, and
                // reports an error for an Update written as a coroutine.
                if (result is IEnumerator && target.gameObject.activeInHierarchy)
                    ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }
}
