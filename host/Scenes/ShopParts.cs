using Follower;
using UnityEngine;

namespace Host
{
    /// <summary>Parts the shop scenes share: preview player, skin cells, placeholders.</summary>
    public static class ShopParts
    {
        /// <summary>A blank picture at that Resources path.</summary>
        public static void BlankSprite(string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            EngineLoop.RegisterResource(path, () => new Sprite { name = name });
        }

        /// <summary>
        /// An outfit part at that Resources path: a blank mesh named after the path (e.g.
        /// "Hairs/Player/cosmetic_15"), so a dressed preview shows which part it wears.
        /// </summary>
        public static void OutfitPart(string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            EngineLoop.RegisterResource(path, () =>
            {
                var part = new GameObject(name);
                part.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = path };
                part.AddComponent<MeshRenderer>();
                return part;
            });
        }

        /// <summary>A skin cell: its price, picture, the locked/unlocked/equipped panels and its button.</summary>
        public static GameObject SkinCell<T>(string name, string buttonName) where T : MonoBehaviour
        {
            var cell = Build.Ui<T>(name);
            var button = Build.Button(buttonName, cell.transform, null);
            if (cell is SkinsHeadItem head)
            {
                UnityEditor.Events.UnityEventTools.AddPersistentListener(button.onClick, head.OnClick);
                head.iconItem = button.image;
                head.textPrice = Build.Text("Price", button.transform);
            }
            else if (cell is SkinsBodyItem body)
            {
                UnityEditor.Events.UnityEventTools.AddPersistentListener(button.onClick, body.OnClick);
                body.iconItem = button.image;
                body.textPrice = Build.Text("Price", button.transform);
            }
            Build.Fill(cell);
            return cell.gameObject;
        }

        /// <summary>
        /// The cosmetic screen's preview player: the idle hop on the root,
        /// the outfit, face and circle drawers below it.
        /// </summary>
        public static GameObject PreviewPlayer(Transform parent)
        {
            var idle = Build.Object<FollowerIdleAnimationComponent>("PreviewPlayer", parent);
            idle.minAnimationTimer = 2f;
            idle.maxAnimationTimer = 4f;
            var mesh = Build.Object<PlayerMeshUpdater>("Mesh", idle.transform);
            Build.Fill(mesh);
            Build.Fill(mesh.gameObject.AddComponent<PlayerFaceUpdater>());
            Build.Fill(Build.Object<PlayerRadiusDrawer>("Circle", idle.transform));
            return idle.gameObject;
        }

        /// <summary>The object's RectTransform, with a CanvasGroup added beside it.</summary>
        public static RectTransform Rect(Component component, out CanvasGroup group)
        {
            return Rect(component.gameObject, out group);
        }

        public static RectTransform Rect(GameObject go, out CanvasGroup group)
        {
            group = go.AddComponent<CanvasGroup>();
            return (RectTransform)go.transform;
        }
    }
}
