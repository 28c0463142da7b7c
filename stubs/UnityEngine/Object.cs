// Stands in for UnityEngine.Object: names, Instantiate (deep copy with reference remapping), Destroy and Unity's null semantics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        static int nextId;
        readonly int instanceId = ++nextId;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            // Only the short type name is used here. A camera named Main prints "Main (Camera)",
            // while Unity prints the namespace-qualified type, as in "Main (UnityEngine.Camera)".
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            // Only GameObjects and Components can be copied here, because any other Object fails
            // the cast to Component and throws. Unity can also instantiate other Objects, such as
            // a ScriptableObject.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = Cloner.Clone(source);
            if (original is GameObject)
                return copy;
            return copy.GetComponents<Component>()[Array.IndexOf(source.GetComponents<Component>(), original)];
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
                Engine.pendingDestroy.Add(obj);
        }

        public static void Destroy(Object obj, float t)
        {
            // The delay t is ignored, so the object goes onto the same pending list as with
            // Destroy(obj). Unity waits t seconds before destroying it.
            Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
                return;
            if (obj is GameObject)
                ((GameObject)obj).DestroyNow();
            else if (obj is Component)
                ((Component)obj).gameObject.RemoveComponent((Component)obj);
            else
                obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type == typeof(GameObject))
                    return go;
                Component c = go.GetComponent(type);
                if (c != null && (!(c is Behaviour) || ((Behaviour)c).enabled))
                    return c;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            // Only components are gathered, so FindObjectsOfType<GameObject>() returns an empty
            // array here, while Unity returns the active GameObjects.
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.GetComponents<Component>())
                        if (c is T)
                            found.Add((T)(Object)c);
            return found.ToArray();
        }
    }

    // Copies a hierarchy the way Unity's Instantiate does: serialized fields are copied, references into the copied
    // hierarchy are pointed at their copies, and everything else keeps the values the constructors give.
    static class Cloner
    {
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        public static GameObject Clone(GameObject source)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyObjects(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component)
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.localPosition;
            copy.inScene = true;
            Engine.Adopt(copy);
            copy.Activate();
            return copy;
        }

        static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.activeSelf0 = source.activeSelf;
            copy.tag0 = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            foreach (Component c in source.GetComponents<Component>())
            {
                Component cc;
                if (c is Transform)
                {
                    if (c is RectTransform)
                        copy.ReplaceTransform(new RectTransform());
                    cc = copy.transform;
                }
                else
                {
                    cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(cc);
                }
                map[c] = cc;
            }
            if (parent != null)
                copy.transform.SetParentRaw(parent);
            foreach (Transform child in source.transform)
                CopyObjects(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            if (!(source is Transform))
                foreach (FieldInfo f in Fields(source.GetType()))
                    f.SetValue(target, CopyValue(f.GetValue(source), map));
            target.CopyState(source, o => Remap(o, map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object found;
            if (value is Object && map.TryGetValue((Object)value, out found))
                return found;
            return value;
        }

        static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            if (fieldCache.TryGetValue(type, out list))
                return list;
            list = new List<FieldInfo>();
            bool engineType = type.Assembly == typeof(Object).Assembly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly)
                        continue;
                    if (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        if (engineType || Serializable(f.FieldType))
                            list.Add(f);
                }
            }
            fieldCache[type] = list;
            return list;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType)
                return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System"))
                return false;
            return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
                return value;
            if (value is Object)
                return Remap(value, map);
            if (value is Array)
            {
                Array a = (Array)value;
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                    list.Add(CopyValue(item, map));
                return list;
            }
            Type type = value.GetType();
            if (type.IsValueType && type.Namespace == "UnityEngine")
                return value;
            if (!type.IsValueType && !type.IsDefined(typeof(SerializableAttribute), false))
                return value;
            object clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(clone, f.IsNotSerialized ? f.GetValue(value) : CopyValue(f.GetValue(value), map));
            return clone;
        }
    }
}
