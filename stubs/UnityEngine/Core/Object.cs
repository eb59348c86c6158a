// Stand-in for Unity's Object and ScriptableObject: names, Unity's null semantics (a destroyed object equals
// null and is false), Destroy / DestroyImmediate and Instantiate, which clones a whole object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId;

        [NonSerialized] internal int instanceId = ++nextInstanceId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string objectName = string.Empty;

        public virtual string name
        {
            // A destroyed object still returns its stored name here. Unity throws
            // MissingReferenceException when name is read on a destroyed object.
            get { return objectName; }
            set { objectName = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other == null)
                return IsNull(this);
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null))
                Engine.DestroyLater(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!ReferenceEquals(obj, null))
                Engine.DestroyNow(obj);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, true, position, rotation);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = type.Name;
            return so;
        }
    }

    /// <summary>
    /// Instantiate's copy: the object tree is rebuilt, the serialized fields copied (for the stand-in's own
    /// components every field not marked [NonSerialized]), references into the original tree pointed at the clone.
    /// </summary>
    internal static class Cloner
    {
        private static readonly Assembly engineAssembly = typeof(Object).Assembly;
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");

            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                var plainMap = new Dictionary<Object, Object> { { original, copy } };
                CopyFields(original, copy, plainMap);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            var sources = new List<Component>();
            GameObject root = CreateCopies(sourceRoot, map, sources);
            root.name = sourceRoot.name + "(Clone)";
            foreach (var source in sources)
                CopyFields(source, map[source], map);

            Transform t = root.transform;
            Vector3 worldPosition = position ?? sourceRoot.transform.position;
            Quaternion worldRotation = rotation ?? sourceRoot.transform.rotation;
            t.AttachTo(parent);
            if (worldPositionStays || position.HasValue)
            {
                t.position = worldPosition;
                t.rotation = worldRotation;
            }

            if (root.activeInHierarchy)
                Engine.Activate(root);
            return map[original];
        }

        private static GameObject CreateCopies(GameObject source, Dictionary<Object, Object> map, List<Component> sources)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform);
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            sources.Add(source.transform);
            foreach (var component in source.components)
            {
                if (component is Transform)
                    continue;
                var c = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(c);
                map[component] = c;
                sources.Add(component);
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CreateCopies(child.gameObject, map, sources);
                childCopy.transform.AttachTo(copy.transform);
            }
            return copy;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var field in Fields(source.GetType()))
                field.SetValue(target, CopyValue(field.GetValue(source), map, 0));
        }

        private static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var cached))
                    return cached;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsDefined(typeof(NonSerializedAttribute)))
                            continue;
                        if (t.Assembly == engineAssembly || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType)))
                            list.Add(f);
                    }
                }
                return fieldCache[type] = list.ToArray();
            }
        }

        private static bool Marked(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
                return true;
            if (typeof(Object).IsAssignableFrom(t))
                return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer)
                return false;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(t.GetGenericArguments()[0]);
            if (t.Namespace != null && t.Namespace.StartsWith("System"))
                return false;
            if (t.IsValueType)
                return t.Assembly == engineAssembly || Marked(t);
            return Marked(t) && !t.IsAbstract && !t.IsGenericType;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null value stays null in the clone. Unity's serializer does not keep null for a
            // field of a [Serializable] plain class and creates a default instance instead.
            if (value == null)
                return null;
            if (value is Object o)
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal)
                return value;
            if (value is Delegate)
                return null;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                if (!typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0]))
                    foreach (var item in (IList)value)
                        list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (t.Assembly == engineAssembly && t.IsValueType)
                return value;
            // Past 16 nested levels the value is returned as is, so the clone and the original
            // share that object. Unity's serializer stops at a depth limit of 10 instead of
            // sharing.
            if (depth > 16 || !Marked(t) || (t.Namespace != null && t.Namespace.StartsWith("System")))
                return value;
            object result = t.IsValueType ? value : (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t));
            foreach (var field in Fields(t))
                field.SetValue(result, CopyValue(field.GetValue(value), map, depth + 1));
            return result;
        }
    }
}
