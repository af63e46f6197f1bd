/*
 * Builds the shop scene in code. It sets up a camera over a stage whose TankSpawner places tanks
 * at a child spot, a UI with gold, a way back to the menu and a purchase button, a stats panel,
 * and a carousel of the four tank types. One TankTypeController is shared by the stats panel, its
 * upgrade button, the star row and every tank node; each tank's node sets that controller's type
 * through NESetTankType. The Menu starts on the first tank's node, and each tank node is built
 * with toMenu as its third Node argument.
 */
using Billing;
using RENLEZA;
using RENLEZA.Shop;
using RENLEZA.UI;
using RENLEZA.UI.Nodes;
using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Build index 2: the shop - a carousel of tanks, the centred one spawned on a stage, its stats,
    /// stars and upgrade, the gold, an in-app purchase and the way back to the menu.
    /// </summary>
    public static class ShopScene
    {
        public static void Build()
        {
            var camera = Obj("ShopCamera", null, 0, 3, -6);
            camera.transform.rotation = Quaternion.Euler(20, 0, 0);
            camera.Add<Camera>();
            var spawner = Obj("ShopStage").Add<TankSpawner>();
            spawner.tankPosition = Obj("TankSpot", spawner.transform).transform;

            var ui = Obj("UI").transform;
            var nodes = Obj("Nodes").transform;
            var toMenu = Node("toMenu", nodes);
            toMenu.Event<NELoadMenu>();

            var shopPanel = Obj("ShopPanel", ui);
            shopPanel.Add<CurrencyUpdate>().goldLabel = Label("GoldLabel", shopPanel.transform);
            Button<LoadMenuButton>("MenuButton", shopPanel.transform);
            // The button's BillingPurchase is created on the button itself, with the product id
            // remove_ads and a price string of $0.99.
            var buy = Button<BillingPurchaseButton>("BuyButton", shopPanel.transform);
            buy.billingPurchase = buy.gameObject.Add<BillingPurchase>();
            buy.billingPurchase.productId = "remove_ads";
            buy.billingPurchase.price = "$0.99";
            // The price label is bound to the same BillingPurchase object as the button.
            var price = Label("PriceLabel", buy.transform).gameObject.Add<PriceLabel>();
            price.billingPurchase = buy.billingPurchase;

            // This single controller is passed to the stats, upgrade button, stars and each
            // NESetTankType below.
            var ttc = Obj("TankTypeController").Add<TankTypeController>();
            var statsPanel = Obj("StatsPanel", ui);
            var stats = statsPanel.Add<UITankStats>();
            stats.ttc = ttc;
            stats.nameLabel = Label("TankName", statsPanel.transform);
            stats.statsWidget = Obj("Stats", statsPanel.transform);
            stats.hp = Bar("HpBar", stats.statsWidget.transform);
            stats.speed = Bar("SpeedBar", stats.statsWidget.transform);
            stats.damage = Bar("DamageBar", stats.statsWidget.transform);
            stats.fireRate = Bar("FireRateBar", stats.statsWidget.transform);
            stats.actionButtonWidget = Obj("Upgrade", statsPanel.transform);
            stats.priceLabel = Label("UpgradePrice", stats.actionButtonWidget.transform);
            Button<UIUpgradeTankButton>("UpgradeButton", stats.actionButtonWidget.transform).ttc = ttc;
            stats.lockedWidget = Sprite("TankLocked", statsPanel.transform, "lock").gameObject;
            stats.reqLevelLabel = Label("RequiredLevel", stats.lockedWidget.transform);
            var shopStars = statsPanel.Add<UIShopTankStars>();
            shopStars.ttc = ttc;
            shopStars.stars = Stars("Star", statsPanel.transform);

            var carousel = Obj("TankCarousel", ui).Add<UICenterOnChild>();
            var types = new[] { TankType.BattleTank, TankType.ScoutTank, TankType.HeavyTank, TankType.Devastator };
            MenuNode first = null;
            for (int i = 0; i < types.Length; i++)
            {
                var name = types[i].ToString();
                // The node name is the type name with its first letter lowered, e.g. HeavyTank
                // gives heavyTank.
                var node = Node(char.ToLowerInvariant(name[0]) + name.Substring(1), nodes, toMenu);
                var set = node.Event<NESetTankType>();
                set.tankType = types[i];
                set.ttc = ttc;
                Item(carousel, types[i], i, spawner, node);
                // Only the first pass sets first, so the Menu starts on the battleTank node.
                first = first ?? node;
            }

            var menu = Obj("Menu").Add<Menu>();
            menu.startNode = first;
        }

        static UIProgressBar Bar(string name, Transform parent)
        {
            return Obj(name, parent).Add<UIProgressBar>();
        }

        /// <summary>
        /// Always three stars, named prefix plus 1 to 3, e.g. Star1 to Star3 on the stats panel.
        /// </summary>
        static GameObject[] Stars(string prefix, Transform parent)
        {
            var stars = new GameObject[3];
            for (int i = 0; i < stars.Length; i++)
                stars[i] = Sprite(prefix + (i + 1), parent, "star").gameObject;
            return stars;
        }

        /// <summary>One tank of the shop carousel with its lock, stars and shop model; the first is centred at start.</summary>
        static void Item(UICenterOnChild carousel, TankType type, int index, TankSpawner spawner, MenuNode node)
        {
            // Items are 300 apart on x, as in the menu carousel; only index 0 is centred at start.
            var go = Obj(type + "Item", carousel.transform, index * 300, 0, 0);
            var item = go.Add<TankShopItem>();
            item.tankType = type;
            // Each item owns its own model for the spawner, with a TankRenderer added to it.
            item.shopTankPrefab = Model(type + "Shop", type.ToString());
            item.shopTankPrefab.Add<TankRenderer>();
            item.tankSpawner = spawner;
            item.centerOnChild = carousel;
            item.lockedWidget = Sprite(type + "Locked", go.transform, "lock").gameObject;
            item.requiredLevelLabel = Label(type + "ReqLevel", item.lockedWidget.transform);
            item.unlockedWidget = Sprite(type + "Unlocked", go.transform, type + "Icon").gameObject;
            item.tankNode = node;
            item.stars = Stars(type + "Star", go.transform);
            item.centerOnStart = index == 0;
            // UITankStars and the item hold the same array object, so both refer to the very same
            // three star objects.
            var stars = go.Add<UITankStars>();
            stars.tankType = type;
            stars.stars = item.stars;
        }
    }
}
