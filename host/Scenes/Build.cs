using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// What the scene builders share: objects made inactive until the scene is built, the fill of a
    /// component's unset references with blank objects, and buttons wired as a scene wires them.
    /// </summary>
    public static class Build
    {
        static readonly Assembly GameAssembly = typeof(Follower.Global).Assembly;

        /// <summary>A user-interface object (with a RectTransform) under the parent.</summary>
        public static GameObject Ui(string name, Transform parent = null)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>An object (plain Transform) under the parent.</summary>
        public static GameObject Object(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>A new user-interface object holding one component of type T.</summary>
        public static T Ui<T>(string name, Transform parent = null) where T : Component
        {
            return Ui(name, parent).AddComponent<T>();
        }

        /// <summary>A new object holding one component of type T.</summary>
        public static T Object<T>(string name, Transform parent = null) where T : Component
        {
            return Object(name, parent).AddComponent<T>();
        }

        /// <summary>A prefab: built outside every scene, it gets no messages until instantiated.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            return EngineLoop.Asset(build);
        }

        /// <summary>The RectTransform of a user-interface component.</summary>
        public static RectTransform Rect(Component component)
        {
            return (RectTransform)component.transform;
        }

        /// <summary>A text under the parent.</summary>
        public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
        {
            var label = Ui<TextMeshProUGUI>(name, parent);
            label.text = text;
            return label;
        }

        /// <summary>A button named after what it does, calling the handler when tapped (wired as a scene would, so a copy keeps it).</summary>
        public static Button Button(string name, Transform parent, UnityAction onClick)
        {
            var button = Ui<Button>(name, parent);
            button.image = button.gameObject.AddComponent<Image>();
            if (onClick != null)
            {
                UnityEventTools.AddPersistentListener(button.onClick, onClick);
            }
            return button;
        }

        /// <summary>A button that calls the handler with a fixed argument.</summary>
        public static Button Button(string name, Transform parent, UnityAction<int> onClick, int argument)
        {
            var button = Button(name, parent, null);
            UnityEventTools.AddIntPersistentListener(button.onClick, onClick, argument);
            return button;
        }

        /// <summary>
        /// Gives every unset reference field of a game script a blank object of the field's type:
        /// a child named after the field (with that component), a blank asset, a new event, or a new
        /// instance of a [Serializable] class of the game, filled the same way. Arrays stay as set.
        /// </summary>
        public static T Fill<T>(T component) where T : Component
        {
            FillObject(component, component.transform, 0);
            return component;
        }

        static void FillObject(object target, Transform holder, int depth)
        {
            foreach (var field in Fields(target.GetType()))
            {
                if (field.GetValue(target) is object current && !(current is UnityEngine.Object o && o == null))
                {
                    if (field.FieldType.IsClass && field.FieldType.Assembly == GameAssembly && !typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType) && depth < 4)
                    {
                        FillObject(current, ChildFor(holder, field.Name), depth + 1);
                    }
                    continue;
                }
                var value = Blank(field.FieldType, field.Name, holder, depth);
                if (value != null)
                {
                    field.SetValue(target, value);
                }
            }
        }

        static object Blank(Type type, string name, Transform holder, int depth)
        {
            if (type == typeof(GameObject))
            {
                return Ui(name, holder);
            }
            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                return Ui(name, holder).transform;
            }
            if (type == typeof(Graphic))
            {
                return Ui<Image>(name, holder);
            }
            if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var component = Ui(name, holder).AddComponent(type);
                if (type.Assembly == GameAssembly && depth < 4)
                {
                    FillObject(component, component.transform, depth + 1);
                }
                return component;
            }
            if (type == typeof(Sprite))
            {
                return new Sprite { name = name };
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return new Texture2D(8, 8) { name = name };
            }
            if (type == typeof(AudioClip))
            {
                return new AudioClip { name = name };
            }
            if (typeof(UnityEventBase).IsAssignableFrom(type) && !type.IsAbstract)
            {
                return Activator.CreateInstance(type);
            }
            if (type.IsClass && type.Assembly == GameAssembly && type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && depth < 4)
            {
                var instance = Activator.CreateInstance(type, true);
                FillObject(instance, ChildFor(holder, name), depth + 1);
                return instance;
            }
            return null;
        }

        static Transform ChildFor(Transform holder, string name)
        {
            return holder.Find(name) ?? Ui(name, holder).transform;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t.Assembly == GameAssembly; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A field named like a Component member shadows it; the script falls back to itself.
                    if (f.Name == "transform" || f.Name == "gameObject")
                    {
                        continue;
                    }
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    {
                        yield return f;
                    }
                }
            }
        }
    }
}
