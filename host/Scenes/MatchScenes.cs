using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void RegisterMatch()
        {
            EngineLoop.RegisterScene("Game", BuildGame);
            // One map scene for each map entry (Level1, the fallback, is the first).
            var maps = Follower.Map.GetAllMaps();
            for (int i = 0; i < maps.Count; i++)
            {
                int variant = i;
                EngineLoop.RegisterScene(maps[i].mapSceneName, () => BuildMap(variant));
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
                throw new System.MissingFieldException(target.GetType().Name, field);
            }
            info.SetValue(target, value);
        }

        /// <summary>An image under the parent (placeholder art).</summary>
        static Image Picture(string name, Transform parent)
        {
            return Build.Ui<Image>(name, parent);
        }
    }
}
