// Stand-in for the serialisation behind Unity's Instantiate: copies a hierarchy, its components and
// their public and [SerializeField] fields (deep for [Serializable] classes, arrays and lists),
// pointing references within the copied hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> plainCache = new Dictionary<Type, bool>();

        internal static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CreateCopies(source, map, pairs);
            foreach (var pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            return root;
        }

        static GameObject CreateCopies(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform, EngineLoop.buildingAsset > 0);
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.activeSelfField = source.activeSelf;
            map[source] = copy;
            foreach (var component in source.components)
            {
                if (component.destroyed)
                {
                    continue;
                }
                Component target;
                if (component is Transform)
                {
                    target = copy.transform;
                }
                else
                {
                    target = (Component)Activator.CreateInstance(component.GetType(), true);
                    copy.Attach(target);
                }
                if (component is Behaviour b)
                {
                    ((Behaviour)target).EnabledSilently = b.enabled;
                }
                map[component] = target;
                pairs.Add(new KeyValuePair<Component, Component>(component, target));
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CreateCopies(child.gameObject, map, pairs);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (var field in SerializedFields(source.GetType()))
            {
                var value = field.GetValue(source);
                var copy = CloneValue(value, map);
                // In Unity, a null field holding an array, a List or a [Serializable] class comes
                // out of Instantiate as an empty array, an empty list or a new instance. Here the
                // null is copied as it is.
                if (copy == null && value != null)
                {
                    // A value of a type that is not serialised: the copy keeps what its own
                    // constructor gave it, as in Unity.
                    continue;
                }
                field.SetValue(target, copy);
            }
        }

        static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var cached))
            {
                return cached;
            }
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                    {
                        list.Add(f);
                    }
                }
            }
            cached = list.ToArray();
            fieldCache[type] = cached;
            return cached;
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out var mapped) ? mapped : obj;
            }
            var type = value.GetType();
            // Delegates and reflection objects such as System.Type are copied by reference here.
            // Unity does not serialise these, so its copy keeps whatever the copy's constructor
            // gave it.
            if (IsPlain(type) || value is MemberInfo || value is Delegate)
            {
                return value;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    list.Add(CloneValue(item, map));
                }
                return list;
            }
            // Every struct is copied here, field by field, whether or not it is marked
            // [Serializable]. Unity copies only its own built-in structs and user structs marked
            // [Serializable]; any other struct field keeps the default given by the copy's
            // constructor.
            if (type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = type.IsValueType ? value : Create(type);
                if (type.IsValueType)
                {
                    copy = CopyStruct(value, map);
                }
                else
                {
                    CopyFields(value, copy, map);
                }
                return copy;
            }
            return null;
        }

        static object CopyStruct(object value, Dictionary<object, object> map)
        {
            object boxed = value;
            foreach (var field in SerializedFields(value.GetType()))
            {
                field.SetValue(boxed, CloneValue(field.GetValue(value), map));
            }
            return boxed;
        }

        static object Create(Type type)
        {
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>Values copied as they are: primitives, strings, enums and structs made only of those.</summary>
        static bool IsPlain(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
            {
                return true;
            }
            if (!type.IsValueType)
            {
                return false;
            }
            if (plainCache.TryGetValue(type, out var plain))
            {
                return plain;
            }
            plainCache[type] = true;
            plain = true;
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!IsPlain(f.FieldType))
                {
                    plain = false;
                    break;
                }
            }
            plainCache[type] = plain;
            return plain;
        }
    }
}
