// Stand-in for the default World of Unity.Entities: every ComponentSystem subclass in the loaded
// assemblies is created once and its OnUpdate runs each frame after Update (EngineLoop AfterUpdate,
// order 0), systems in order of their full type names.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Unity.Entities
{
    internal static class SystemRunner
    {
        private static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
        private static readonly List<ComponentSystem> systems = new List<ComponentSystem>();

        [ModuleInitializer]
        internal static void Register()
        {
            EngineLoop.Register(EngineLoop.Phase.AfterUpdate, 0, UpdateAll);
        }

        private static void UpdateAll()
        {
            FindNewSystems();
            foreach (ComponentSystem system in systems)
            {
                try
                {
                    system.Update();
                }
                catch (Exception e)
                {
                    // As in Unity, one failing system is logged and the others still run.
                    Debug.LogException(e);
                }
            }
        }

        private static void FindNewSystems()
        {
            bool added = false;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!scanned.Add(assembly) || assembly.IsDynamic || !CanHoldSystems(assembly))
                {
                    continue;
                }

                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }

                foreach (Type type in types)
                {
                    if (type != null && !type.IsAbstract && typeof(ComponentSystem).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        systems.Add((ComponentSystem)Activator.CreateInstance(type));
                        added = true;
                    }
                }
            }

            if (added)
            {
                systems.Sort((a, b) => string.CompareOrdinal(a.GetType().FullName, b.GetType().FullName));
            }
        }

        /// <summary>Only this assembly and those that reference it can declare a ComponentSystem.</summary>
        private static bool CanHoldSystems(Assembly assembly)
        {
            string stubs = typeof(ComponentSystem).Assembly.GetName().Name;
            if (assembly.GetName().Name == stubs)
            {
                return true;
            }

            foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
            {
                if (reference.Name == stubs)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
