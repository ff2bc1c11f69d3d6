/*
 * Builds the Cosmetics screen in code. It creates a root UI object with a CosmeticsController,
 * then creates every part that controller drives and assigns it to the matching controller field:
 * tabs, a preview player, browse, buy, select and ad buttons, a price and mission bubble, and a
 * coin counter. Most controls pass through ShopParts.Rect, which adds a CanvasGroup beside the
 * control and returns its RectTransform, so each control comes with a group of its own. Buttons
 * are built with a controller method already bound as the click handler, so the controller has to
 * exist before any of them.
 */
using Follower;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// "Cosmetics" (opened by the menu's Cosmetics button): the outfit, circle and face tabs,
        /// the preview player, browse, buy, select, watch-ad, free/premium and back buttons, the
        /// price and mission bubble and the coin counter.
        /// </summary>
        static void BuildCosmetics()
        {
            var root = Build.Ui("Cosmetics");
            var controller = root.AddComponent<CosmeticsController>();
            controller.activeButtonColor = Color.white;
            controller.inactiveButtonColor = new Color(0.6f, 0.6f, 0.6f, 1f);

            controller.overlay = Build.Ui<CanvasGroup>("Overlay", root.transform);

            // The tab index sent to ChangeCosmeticType is the position in this array (Outfit 0,
            // Circle 1, Face 2), and buttonTypes keeps the tab images in the same order, so
            // reordering the names changes both together.
            string[] tabs = { "Outfit", "Circle", "Face" };
            controller.buttonTypes = new Image[tabs.Length];
            for (int i = 0; i < tabs.Length; i++)
            {
                var tab = Build.Button(tabs[i], root.transform, controller.ChangeCosmeticType, i);
                // Each tab gets its own CanvasGroup as well, but the controller keeps no reference
                // to it.
                tab.gameObject.AddComponent<CanvasGroup>();
                controller.buttonTypes[i] = tab.image;
            }

            // ShopParts.PreviewPlayer puts the mesh and face updaters together on its Mesh child
            // and the circle drawer on a sibling. GetComponentInChildren searches the whole
            // preview, so it finds each of them, and the controller stores the updaters as
            // one-element arrays.
            var preview = ShopParts.PreviewPlayer(root.transform);
            controller.playerMeshes = new[] { preview.GetComponentInChildren<PlayerMeshUpdater>() };
            controller.playerFaces = new[] { preview.GetComponentInChildren<PlayerFaceUpdater>() };
            controller.playerCircleRadius = preview.GetComponentInChildren<PlayerRadiusDrawer>();

            controller.buttonBack = ShopParts.Rect(Build.Button("Back", root.transform, controller.Back), out controller.canvasGroupButtonBack);
            // CoinPanel returns the PanelCoin component, so its gameObject goes to the GameObject
            // overload of ShopParts.Rect.
            controller.panelCoins = ShopParts.Rect(CoinPanel("Coins", root.transform).gameObject, out controller.canvasGroupPanelCoins);
            controller.buttonPreviousCosmetic = ShopParts.Rect(Build.Button("Previous", root.transform, controller.PreviousCosmetic), out controller.canvasGroupPreviousCosmetic);
            controller.buttonNextCosmetic = ShopParts.Rect(Build.Button("Next", root.transform, controller.NextCosmetic), out controller.canvasGroupNextCosmetic);

            controller.icon = Build.Ui<RawImage>("Icon", root.transform);
            // New is a child of the icon, so it moves with the icon and is hidden whenever the
            // icon's object is inactive.
            controller.iconNew = Build.Ui("New", controller.icon.transform);

            controller.panelBubble = ShopParts.Rect(Build.Ui("Bubble", root.transform), out controller.canvasGroupBubble);
            // The buy and mission sub-panels are both children of the bubble, so the bubble's
            // canvas group covers them together.
            controller.panelBubbleBuy = (RectTransform)Build.Ui("BubbleBuy", controller.panelBubble).transform;
            controller.textPrice = Build.Text("Price", controller.panelBubbleBuy);
            controller.panelBubbleMission = (RectTransform)Build.Ui("BubbleMission", controller.panelBubble).transform;
            controller.textMission = Build.Text("Mission", controller.panelBubbleMission);
            controller.textPercentage = Build.Text("Progress", controller.panelBubbleMission);
            controller.sliderPercentage = Build.Ui<Slider>("ProgressBar", controller.panelBubbleMission);

            controller.buttonBuy = ShopParts.Rect(Build.Button("Buy", root.transform, controller.BuyCosmetic), out controller.canvasGroupButtonBuy);
            controller.buttonSelect = ShopParts.Rect(Build.Button("Select", root.transform, controller.EquipCosmetic), out controller.canvasGroupButtonSelect);
            // Equipped is a plain UI object with no click handler, unlike the Buy and Select
            // buttons beside it.
            controller.buttonEquip = ShopParts.Rect(Build.Ui("Equipped", root.transform), out controller.canvasGroupButtonEquip);
            controller.buttonWatchAd = ShopParts.Rect(Build.Button("WatchAd", root.transform, controller.WatchAd), out controller.canvasGroupButtonWatchAd);

            // Only Free gets a Label text child. Premium keeps just its image, which is stored for
            // the controller.
            var free = Build.Button("Free", root.transform, controller.OnClickCosmeticFree);
            Build.Text("Label", free.transform);
            controller.imageButtonCosmeticFree = free.image;
            controller.buttonCosmeticFree = ShopParts.Rect(free, out controller.canvasGroupCosmeticFree);
            var premium = Build.Button("Premium", root.transform, controller.OnClickCosmeticPremium);
            controller.imageButtonCosmeticPremium = premium.image;
            controller.buttonCosmeticPremium = ShopParts.Rect(premium, out controller.canvasGroupCosmeticPremium);

            Build.Fill(controller);
        }
    }
}
