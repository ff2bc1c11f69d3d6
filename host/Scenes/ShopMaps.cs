/*
 * Builds the MapSelector screen in code and gives its MapSelectorController every part it drives.
 * The layout follows the Cosmetics screen without the tabs, the preview player, watch-ad and
 * free/premium buttons. Instead it has a map icon with a New marker, the map's name text, browse,
 * buy and select buttons, the price and mission bubble and the coin counter. Each control that
 * goes through ShopParts.Rect also fills the matching canvasGroup field through the out parameter.
 */
using Follower;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// "MapSelector" (opened by the menu's Maps button): the map's icon and name, browse, buy,
        /// select and back buttons, the price and mission bubble and the coin counter.
        /// </summary>
        static void BuildMapSelector()
        {
            var root = Build.Ui("MapSelector");
            var controller = root.AddComponent<MapSelectorController>();

            controller.overlay = Build.Ui<CanvasGroup>("Overlay", root.transform);
            controller.buttonBack = ShopParts.Rect(Build.Button("Back", root.transform, controller.Back), out controller.canvasGroupButtonBack);
            controller.panelCoins = ShopParts.Rect(CoinPanel("Coins", root.transform).gameObject, out controller.canvasGroupPanelCoins);
            controller.buttonPreviousMap = ShopParts.Rect(Build.Button("Previous", root.transform, controller.PreviousMap), out controller.canvasGroupPreviousMap);
            controller.buttonNextMap = ShopParts.Rect(Build.Button("Next", root.transform, controller.NextMap), out controller.canvasGroupNextMap);

            // The map icon is an Image, where the Cosmetics screen uses a RawImage.
            controller.icon = Build.Ui<Image>("Icon", root.transform);
            controller.iconNew = Build.Ui("New", controller.icon.transform);
            controller.textMapName = Build.Text("MapName", root.transform);

            controller.panelBubble = ShopParts.Rect(Build.Ui("Bubble", root.transform), out controller.canvasGroupBubble);
            // Buy and mission sub-panels sit inside the bubble, so the bubble's canvas group
            // covers both.
            controller.panelBubbleBuy = (RectTransform)Build.Ui("BubbleBuy", controller.panelBubble).transform;
            controller.textPrice = Build.Text("Price", controller.panelBubbleBuy);
            controller.panelBubbleMission = (RectTransform)Build.Ui("BubbleMission", controller.panelBubble).transform;
            controller.textMission = Build.Text("Mission", controller.panelBubbleMission);
            controller.textPercentage = Build.Text("Progress", controller.panelBubbleMission);
            controller.sliderPercentage = Build.Ui<Slider>("ProgressBar", controller.panelBubbleMission);

            controller.buttonBuy = ShopParts.Rect(Build.Button("Buy", root.transform, controller.BuyMap), out controller.canvasGroupButtonBuy);
            controller.buttonSelect = ShopParts.Rect(Build.Button("Select", root.transform, controller.EquipMap), out controller.canvasGroupButtonSelect);
            // Equipped is a plain UI object with no click handler.
            controller.buttonEquip = ShopParts.Rect(Build.Ui("Equipped", root.transform), out controller.canvasGroupButtonEquip);
        }
    }
}
