// Stands in for Unity's legacy Animation and the Animator: real clip state, time advancing in the loop, and animation events sent by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
        public float floatParameter;
        public int intParameter;
        public string stringParameter;
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    // Linear between its keys, held flat outside them.
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time)
        {
            // A curve with no keys throws here on keys[0]; Unity's AnimationCurve returns 0.
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }

    // A clip holds what the art would: its length, its wrap mode, the events placed on it and the curves that move the rig.
    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        public bool loop;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        readonly List<KeyValuePair<string, AnimationCurve>> curves = new List<KeyValuePair<string, AnimationCurve>>();

        // Only Transform positions are animated here ("localPosition.x", ".y" or ".z").
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            curves.Add(new KeyValuePair<string, AnimationCurve>(relativePath + "|" + propertyName, curve));
        }

        internal void Sample(GameObject root, float time)
        {
            foreach (KeyValuePair<string, AnimationCurve> c in curves)
            {
                string[] p = c.Key.Split('|');
                Transform t = root.transform;
                foreach (string part in p[0].Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                    if (t != null)
                        t = t.Find(part);
                if (t == null)
                    continue;
                Vector3 v = t.localPosition;
                float value = c.Value.Evaluate(time);
                if (p[1].EndsWith(".x"))
                    v.x = value;
                else if (p[1].EndsWith(".y"))
                    v.y = value;
                else
                    v.z = value;
                t.localPosition = v;
            }
        }

        public AnimationClip()
        {
        }

        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public void AddEvent(AnimationEvent evt)
        {
            events.Add(evt);
            events.Sort((a, b) => a.time.CompareTo(b.time));
        }

        // Sends the events whose time lies between from and to (excluding from) to the scripts on the object.
        internal static void Fire(AnimationClip clip, GameObject target, float from, float to)
        {
            if (clip == null)
                return;
            foreach (AnimationEvent e in clip.events.ToArray())
            {
                bool passed = to >= from ? e.time > from && e.time <= to : e.time < from && e.time >= to;
                if (passed && !target.destroyed && target.activeInHierarchy)
                    Send(target, e);
            }
        }

        static void Send(GameObject target, AnimationEvent e)
        {
            bool received = false;
            foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
            {
                if (Messages.Send(mb, e.functionName))
                {
                    received = true;
                    continue;
                }
                MethodInfo m = Messages.Find(mb.GetType(), e.functionName, 1);
                if (m == null)
                    continue;
                Type p = m.GetParameters()[0].ParameterType;
                object arg = p == typeof(int) ? e.intParameter : p == typeof(float) ? e.floatParameter : p == typeof(string) ? e.stringParameter : (object)e;
                received = Messages.Send(mb, e.functionName, arg);
            }
            if (!received)
                Debug.LogError("'" + target.name + "' AnimationEvent '" + e.functionName + "' has no receiver!");
        }
    }

    public sealed class AnimationState
    {
        internal AnimationClip clip0;
        internal bool playing;
        public float time;
        public float speed = 1f;
        public float weight;
        public WrapMode wrapMode;
        public string name;

        public AnimationClip clip
        {
            get { return clip0; }
        }

        public float length
        {
            get { return clip0.length; }
        }

        public bool enabled
        {
            get { return playing; }
            set { playing = value; }
        }

        public float normalizedTime
        {
            get { return length > 0 ? time / length : 0; }
            set { time = value * length; }
        }

        internal AnimationState Copy()
        {
            return (AnimationState)MemberwiseClone();
        }

        public static implicit operator bool(AnimationState s)
        {
            return s != null;
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        [NonSerialized]
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                return states.TryGetValue(name, out s) ? s : null;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { clip0 = clip, name = newName, wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : wrapMode };
            if (this.clip == null)
                this.clip = clip;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = this[name];
            return s == null ? null : s.clip0;
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states.Values)
                    if (s.playing)
                        return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.playing;
        }

        public bool Play()
        {
            return clip != null && Play(StateOf(clip));
        }

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState other in states.Values)
                if (other != s && other.playing)
                {
                    other.playing = false;
                    other.time = 0;
                }
            s.playing = true;
            s.weight = 1f;
            return true;
        }

        string StateOf(AnimationClip c)
        {
            foreach (KeyValuePair<string, AnimationState> kv in states)
                if (kv.Value.clip0 == c)
                    return kv.Key;
            AddClip(c, c.name);
            return c.name;
        }

        /// <summary>
        /// Switches at once, where Unity fades over 0.3 seconds by default.
        /// </summary>
        public void CrossFade(string animation)
        {
            Play(animation);
        }

        /// <summary>
        /// fadeLength is ignored and the switch is instant, where Unity blends the two states over
        /// fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState s in states.Values)
            {
                s.playing = false;
                s.time = 0;
            }
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null)
            {
                s.playing = false;
                s.time = 0;
            }
        }

        public void Rewind()
        {
            foreach (AnimationState s in states.Values)
                s.time = 0;
        }

        public void Rewind(string name)
        {
            AnimationState s = this[name];
            if (s != null)
                s.time = 0;
        }

        internal override void OnEnabled()
        {
            base.OnEnabled();
            if (playAutomatically && clip != null && !isPlaying)
                Play();
        }

        internal override void CopyState(Component source, Func<object, object> remap)
        {
            base.CopyState(source, remap);
            states = new Dictionary<string, AnimationState>();
            foreach (KeyValuePair<string, AnimationState> kv in ((Animation)source).states)
                states[kv.Key] = kv.Value.Copy();
        }

        internal override void Tick(float dt)
        {
            foreach (AnimationState s in new List<AnimationState>(states.Values))
            {
                if (!s.playing)
                    continue;
                float from = s.time;
                s.time += dt * s.speed;
                float length = s.clip0.length;
                // PingPong wraps back to the start like Loop here, instead of playing the clip
                // backwards as Unity does.
                bool loops = s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.clip0.loop;
                if (loops && length > 0 && s.time > length)
                {
                    AnimationClip.Fire(s.clip0, gameObject, from, length);
                    from = 0;
                    s.time -= length;
                }
                AnimationClip.Fire(s.clip0, gameObject, from, Mathf.Clamp(s.time, 0, length));
                s.clip0.Sample(gameObject, Mathf.Clamp(s.time, 0, length));
                if (loops || !s.playing)
                    continue;
                if (s.wrapMode == WrapMode.ClampForever)
                    s.time = Mathf.Clamp(s.time, 0, length);
                else if (s.time >= length || s.time <= 0 && s.speed < 0)
                {
                    s.playing = false;
                    s.time = 0;
                }
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;
        public float length;

        /// <summary>
        /// Compares the bare state name only; Unity also accepts the full path, such as "Base
        /// Layer.Idle".
        /// </summary>
        public bool IsName(string name)
        {
            return state == name;
        }
    }

    // The Animator keeps its current state, its time and its parameters; a state's clip, where the start gives one, brings a length and events.
    public class Animator : Behaviour
    {
        public string defaultState = "";
        [NonSerialized]
        Dictionary<string, AnimationClip> stateClips = new Dictionary<string, AnimationClip>();
        [NonSerialized]
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized]
        Dictionary<string, string> exits = new Dictionary<string, string>();
        string state;
        float time;

        /// <summary>
        /// States and their clips are registered by code here; Unity's Animator reads them from its
        /// controller asset.
        /// </summary>
        public void AddState(string name, AnimationClip clip)
        {
            stateClips[name] = clip;
        }

        // A transition of the controller: when the clip of state `from` ends, the state becomes `to`.
        public void AddTransition(string from, string to)
        {
            exits[from] = to;
        }

        public string CurrentState
        {
            get { return state ?? defaultState; }
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, 0f);
        }

        /// <summary>
        /// layer is ignored, so one state stands for every layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            time = normalizedTime * ClipLength;
        }

        /// <summary>
        /// The duration is ignored and the state changes at once; Unity blends over that fraction
        /// of the current state's length.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            Play(stateName);
        }

        float ClipLength
        {
            get
            {
                AnimationClip c;
                return stateClips.TryGetValue(CurrentState, out c) ? c.length : 0f;
            }
        }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        /// <summary>
        /// A trigger stays true until it is set again, since no transition consumes it; Unity
        /// resets a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }

        /// <summary>
        /// layerIndex is ignored, and normalizedTime restarts from 0 at each loop because Tick
        /// wraps time; in Unity it keeps growing, its whole part counting the loops done.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = ClipLength;
            return new AnimatorStateInfo { state = CurrentState, length = length, normalizedTime = length > 0 ? time / length : 1f };
        }

        /// <summary>
        /// Enabling resets the state and time but keeps the parameters; by default, Unity resets
        /// the parameters too when the Animator is disabled and enabled again.
        /// </summary>
        internal override void OnEnabled()
        {
            base.OnEnabled();
            state = null;
            time = 0;
        }

        internal override void CopyState(Component source, Func<object, object> remap)
        {
            base.CopyState(source, remap);
            Animator a = (Animator)source;
            stateClips = new Dictionary<string, AnimationClip>(a.stateClips);
            parameters = new Dictionary<string, object>(a.parameters);
            exits = new Dictionary<string, string>(a.exits);
        }

        /// <summary>
        /// Only AddTransition exits move the state, when a non-looping clip ends; parameters never
        /// pick a transition here, unlike Unity's controller, whose transitions test them.
        /// </summary>
        internal override void Tick(float dt)
        {
            AnimationClip c;
            if (!stateClips.TryGetValue(CurrentState, out c))
                return;
            float from = time;
            string was = CurrentState;
            time += dt;
            if (c.loop && c.length > 0 && time > c.length)
            {
                AnimationClip.Fire(c, gameObject, from, c.length);
                if (CurrentState != was)
                    return;
                from = 0;
                time -= c.length;
            }
            AnimationClip.Fire(c, gameObject, from, Math.Min(time, c.length));
            string next;
            if (!c.loop && time >= c.length && CurrentState == was && exits.TryGetValue(was, out next))
                Play(next);
        }
    }
}
