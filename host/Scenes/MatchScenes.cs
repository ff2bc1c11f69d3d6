using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The map scenes a map entry can name.</summary>
        static readonly string[] MapScenes = { "Level1", "Level2", "Level3" };

        static partial void RegisterMatch()
        {
            EngineLoop.RegisterScene("Game", BuildGame);
            for (int i = 0; i < MapScenes.Length; i++)
            {
                int variant = i;
                EngineLoop.RegisterScene(MapScenes[i], () => BuildMap(variant));
            }
            EngineLoop.RegisterScene("ResultClassic", BuildResultClassic);
            EngineLoop.RegisterScene("ResultSolo", BuildResultSolo);
            EngineLoop.RegisterScene("Chest", BuildChest);
            RegisterMatchPrefabs();
            RegisterFlows();
        }

        /// <summary>A user-interface panel with a canvas group, as the flows and results fade them.</summary>
        static RectTransform Panel(string name, Transform parent, out CanvasGroup group)
        {
            var panel = Build.Ui(name, parent);
            group = panel.AddComponent<CanvasGroup>();
            return (RectTransform)panel.transform;
        }

        static RectTransform Rect(string name, Transform parent)
        {
            return (RectTransform)Build.Ui(name, parent).transform;
        }

        /// <summary>Sets a field by name on a game script whose classes share field names but no base.</summary>
        static void Wire(object target, string field, object value)
        {
            var info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null)
            {
                throw new MissingFieldException(target.GetType().Name + "." + field);
            }
            info.SetValue(target, value);
        }

        class MissingFieldException : System.Exception
        {
            public MissingFieldException(string message) : base(message)
            {
            }
        }

        /// <summary>An image under the parent (placeholder art).</summary>
        static Image Picture(string name, Transform parent)
        {
            return Build.Ui<Image>(name, parent);
        }
    }
}
