using Follower;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static partial void RegisterShop()
        {
            EngineLoop.RegisterScene("Cosmetics", BuildCosmetics);
            EngineLoop.RegisterScene("Skins", BuildSkins);
            EngineLoop.RegisterScene("MapSelector", BuildMapSelector);
            EngineLoop.RegisterScene("Shop", BuildShop);
            EngineLoop.RegisterScene("Gacha", BuildGacha);
            EngineLoop.RegisterScene("Buff", BuildBuff);

            // The circle colours' palette: an 8x8 grid of cells, one pixel each.
            EngineLoop.RegisterResource("Palettes/palletes_1", () => new Texture2D(8, 8) { name = "palletes_1" });
            // The skin cells' pictures (Skins.Init's ids use resource names 1 and 2).
            for (int i = 1; i <= 2; i++)
            {
                ShopParts.BlankSprite("Skins/Hairs/hair_" + i);
                ShopParts.BlankSprite("Skins/Clothes/clothes_" + i);
            }
            // The preview players' outfits (Cosmetics.GetCosmeticPrefab loads them by cosmetic id;
            // the match loads its own by hair_N and clothes_N).
            foreach (int n in CosmeticNumbers)
            {
                ShopParts.OutfitPart("Hairs/Player/cosmetic_" + n);
                ShopParts.OutfitPart("Clothes/Player/cosmetic_" + n);
            }
            // The coin packs' and the winter bundle's pictures (Shop), the maps' icons (Map).
            foreach (var coin in Follower.Shop.GetAllCoins())
            {
                ShopParts.BlankSprite("Shop/" + coin.id);
            }
            ShopParts.BlankSprite("Shop/bundle.winter2018");
            foreach (var map in Map.GetAllMaps())
            {
                ShopParts.BlankSprite("Maps/" + map.id);
            }
        }

        /// <summary>
        /// "Skins" (the older hair and clothes shop, opened by the menu's Skins button): a cell per
        /// hair and per clothes, each a button that buys or equips it, and Back.
        /// </summary>
        static void BuildSkins()
        {
            var root = Build.Ui("Skins");
            var controller = root.AddComponent<SkinsController>();
            controller.panelHead = (RectTransform)Build.Ui("HairPanel", root.transform).transform;
            controller.panelBody = (RectTransform)Build.Ui("ClothesPanel", root.transform).transform;
            controller.headPrefab = Build.Prefab(() => ShopParts.SkinCell<SkinsHeadItem>("HairCell", "Hair"));
            controller.bodyPrefab = Build.Prefab(() => ShopParts.SkinCell<SkinsBodyItem>("ClothesCell", "Clothes"));
            Build.Button("Back", root.transform, controller.Back);
            Build.Fill(controller);
        }

        /// <summary>
        /// "Shop" (AppController.OpenShop, over the screen that opened it): a cell per coin pack
        /// with its amount, store price and Buy button, FreeCoins (a rewarded ad) and Back.
        /// </summary>
        static void BuildShop()
        {
            var root = Build.Ui("Shop");
            var controller = root.AddComponent<ShopController>();
            int packs = Follower.Shop.GetAllCoins().Count;
            for (int i = 0; i < packs; i++)
            {
                var cell = Build.Ui<ShopCoinUI>("Pack" + (i + 1), root.transform);
                cell.itself = (RectTransform)cell.transform;
                cell.image = Build.Ui<UnityEngine.UI.Image>("Picture", cell.transform);
                cell.textAmount = Build.Text("Amount", cell.transform);
                cell.textCost = Build.Text("Price", cell.transform);
                Build.Button("BuyPack" + (i + 1), cell.transform, controller.BuyCoin, i);
                controller.coinCells.Add(cell);
            }
            Build.Button("FreeCoins", root.transform, controller.WatchFreeCoin);
            Build.Button("Back", root.transform, controller.Back);
        }
    }
}
