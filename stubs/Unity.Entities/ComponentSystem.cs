// Stand-in for the old hybrid ECS of Unity.Entities (ComponentSystem, GetEntities, [Inject],
// ComponentArray, GameObjectEntity): systems run over the active GameObjects that carry every
// component type a filter struct names; see SystemRunner for how they are created and ticked.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Unity.Entities
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class InjectAttribute : Attribute
    {
    }

    /// <summary>Marks a GameObject as an entity; a plain component here.</summary>
    public partial class GameObjectEntity : MonoBehaviour
    {
    }

    /// <summary>The components of one type from the objects a filter matched, by entity index.</summary>
    public partial struct ComponentArray<T> where T : Component
    {
        private readonly T[] items;

        internal ComponentArray(T[] items)
        {
            this.items = items;
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        public int Length
        {
            get { return items == null ? 0 : items.Length; }
        }
    }

    public abstract partial class ComponentSystem
    {
        protected abstract void OnUpdate();

        /// <summary>One filter struct per matching object, its component fields filled.</summary>
        protected T[] GetEntities<T>() where T : struct
        {
            FieldInfo[] fields = ComponentFields(typeof(T));
            List<Component[]> matches = EntityQuery.Match(Array.ConvertAll(fields, f => f.FieldType));
            T[] result = new T[matches.Count];
            for (int i = 0; i < matches.Count; i++)
            {
                object boxed = default(T);
                for (int f = 0; f < fields.Length; f++)
                {
                    fields[f].SetValue(boxed, matches[i][f]);
                }

                result[i] = (T)boxed;
            }

            return result;
        }

        /// <summary>Fills every [Inject] filter field, then runs OnUpdate.</summary>
        internal void Update()
        {
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.IsDefined(typeof(InjectAttribute), false) && field.FieldType.IsValueType)
                {
                    field.SetValue(this, BuildInjected(field.FieldType));
                }
            }

            OnUpdate();
        }

        /// <summary>
        /// A filter struct whose ComponentArray fields hold the matched objects' components and whose
        /// Length holds how many objects matched.
        /// </summary>
        private static object BuildInjected(Type filterType)
        {
            List<FieldInfo> arrays = new List<FieldInfo>();
            List<Type> types = new List<Type>();
            foreach (FieldInfo field in filterType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(ComponentArray<>))
                {
                    arrays.Add(field);
                    types.Add(field.FieldType.GetGenericArguments()[0]);
                }
            }

            List<Component[]> matches = EntityQuery.Match(types.ToArray());
            object boxed = Activator.CreateInstance(filterType);
            for (int f = 0; f < arrays.Count; f++)
            {
                Array items = Array.CreateInstance(types[f], matches.Count);
                for (int i = 0; i < matches.Count; i++)
                {
                    items.SetValue(matches[i][f], i);
                }

                object array = Activator.CreateInstance(arrays[f].FieldType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { items }, null);
                arrays[f].SetValue(boxed, array);
            }

            FieldInfo length = filterType.GetField("Length", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (length != null && length.FieldType == typeof(int))
            {
                length.SetValue(boxed, matches.Count);
            }

            return boxed;
        }

        private static FieldInfo[] ComponentFields(Type filterType)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            foreach (FieldInfo field in filterType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (typeof(Component).IsAssignableFrom(field.FieldType))
                {
                    fields.Add(field);
                }
            }

            return fields.ToArray();
        }
    }

    /// <summary>Finds the active GameObjects that carry a component of each given type.</summary>
    internal static class EntityQuery
    {
        /// <summary>For each matching object, its component of each type, in the order given.</summary>
        public static List<Component[]> Match(Type[] types)
        {
            List<Component[]> matches = new List<Component[]>();
            if (types.Length == 0)
            {
                return matches;
            }

            // Every object has a Transform, so a more specific type (if any) is searched for.
            int lead = 0;
            for (int i = 0; i < types.Length; i++)
            {
                if (types[i] != typeof(Transform))
                {
                    lead = i;
                    break;
                }
            }

            foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(types[lead]))
            {
                Component leadComponent = found as Component;
                if (leadComponent == null || !leadComponent.gameObject.activeInHierarchy)
                {
                    continue;
                }

                Component[] row = new Component[types.Length];
                bool complete = true;
                for (int i = 0; i < types.Length && complete; i++)
                {
                    row[i] = i == lead ? leadComponent : leadComponent.GetComponent(types[i]);
                    complete = row[i] != null;
                }

                if (complete)
                {
                    matches.Add(row);
                }
            }

            return matches;
        }
    }
}
