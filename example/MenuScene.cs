/*
 * Builds the menu scene's objects in code: a tilted camera over the campaign map, a UI tree of
 * panels, and a graph of MenuNode objects whose attached events carry each step, with the Menu
 * component given its start and exit nodes last. Control begins at start, which opens the loading
 * curtain onto main. From main, play leads through toMap to the map, then tank select, then
 * loading, adCheck, an optional battle interstitial and startGame. Settings is entered and left
 * through two nodes that run the title tween forward and back. Each panel is tied to its node by
 * Shows.
 */
using Ads;
using RENLEZA;
using RENLEZA.UI;
using RENLEZA.UI.Nodes;
using RENLEZA.UI.UI;
using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Build index 1: the main menu, the campaign map, tank select, settings and the exit sequence.
    /// </summary>
    public static class MenuScene
    {
        public static void Build()
        {
            // The camera is given 0, 8, -8 and pitched 45° down, so its view line drops 8 units
            // over 8 units forward and meets the ground at the origin, where the level 1 marker
            // stands.
            var camera = Obj("MapCamera", null, 0, 8, -8);
            camera.transform.rotation = Quaternion.Euler(45, 0, 0);
            camera.Add<Camera>();
            // Kept so the map node can enable dragging while the map is active and disable it
            // otherwise.
            var draggable = camera.Add<UIDraggableCamera>();
            camera.Add<DragCameraToPosition>();

            var ui = Obj("UI").transform;
            var nodes = Obj("Nodes").transform;
            // The title moves to (0, 300, 0) over 0.2 seconds. It is left disabled here and is
            // handed by Slide to toSettings and fromSettings.
            var title = Sprite("Title", ui, "title").gameObject.Add<TweenPosition>();
            title.to = new Vector3(0, 300, 0);
            title.duration = 0.2f;
            title.enabled = false;

            // Map, tankSelect, settings and exit are given an earlier-declared node as the third
            // argument to Node. Each of the panels that carries a MoveBackButton belongs to one of
            // these nodes.
            var start = Node("start", nodes);
            var main = Node("main", nodes);
            var toMap = Node("toMap", nodes);
            var map = Node("map", nodes, main);
            var tankSelect = Node("tankSelect", nodes, map);
            var loading = Node("loading", nodes);
            var adCheck = Node("adCheck", nodes);
            var battleAd = Node("battleAd", nodes);
            var startGame = Node("startGame", nodes);
            var toSettings = Node("toSettings", nodes);
            var fromSettings = Node("fromSettings", nodes);
            var settings = Node("settings", nodes, fromSettings);
            var exit = Node("exit", nodes, main);

            // Opening: the curtain opens while an interstitial is loaded for later.
            start.Loading(NELoading.Action.Hide, main);
            start.Event<NEShowInterstitial>().action = NEShowInterstitial.Action.LoadOnly;

            var mainPanel = Obj("MainPanel", ui);
            var play = MoveTo("PlayButton", mainPanel.transform, toMap);
            play.gameObject.Add<ClickSoundButton>();
            MoveTo("SettingsButton", mainPanel.transform, toSettings).gameObject.Add<ClickSoundButton>();
            Button<LoadShopButton>("ShopButton", mainPanel.transform);
            mainPanel.Add<CurrencyUpdate>().goldLabel = Label("GoldLabel", mainPanel.transform);
            var widget = Obj("TankWidget", mainPanel.transform).Add<TankWidgetUI>();
            widget.nameLabel = Label("TankName", widget.transform);
            widget.iconSprite = Sprite("TankIcon", widget.transform, "");
            main.Shows(mainPanel);

            // toMap hands over to map through MoveAfterWorkersDone, whose one listed worker is the
            // NodeEventsWorker on the same node; the whoosh is attached to the same node.
            var worker = toMap.Event<NodeEventsWorker>();
            var after = toMap.Event<MoveAfterWorkersDone>();
            after.nextNode = map;
            after.workers = new[] { worker };
            toMap.Event<PlaySound>().clip = Clip("whoosh");

            var mapPanel = Obj("MapPanel", ui);
            MoveTo("NextButton", mapPanel.transform, tankSelect);
            Button<MoveBackButton>("MapBack", mapPanel.transform);
            var world = Obj("Map");
            var tank = Model("MapTank", "green");
            tank.Add<TankRenderer>();
            // One marker is built per level, from 1 to LevelScene.Count; with a count of 0 the map
            // has none. All markers share the one tank model and the map camera.
            for (int level = 1; level <= LevelScene.Count; level++)
                Marker(world.transform, level, map, tank, camera.GetComponent<Camera>());
            map.Shows(mapPanel, world);
            var toggle = map.Event<NEToggleComponents>();
            toggle.components = new MonoBehaviour[] { draggable };
            toggle.OnActive = ToggleAction.Enable;
            toggle.OnInactive = ToggleAction.Disable;

            var selectPanel = Obj("TankSelectPanel", ui);
            Obj("LevelLabel", selectPanel.transform).Add<UIMenuLevelLabel>().levelLabel = Label("LevelText", selectPanel.transform);
            var fight = MoveTo("FightButton", selectPanel.transform, loading).gameObject;
            var carousel = Obj("TankCarousel", selectPanel.transform).Add<UICenterOnChild>();
            // The four types in carousel order: index 0, BattleTank, is centred at start, and each
            // later item sits 300 further along x.
            var types = new[] { TankType.BattleTank, TankType.ScoutTank, TankType.HeavyTank, TankType.Devastator };
            for (int i = 0; i < types.Length; i++)
                Item(carousel, types[i], i, fight);
            Button<MoveBackButton>("TankSelectBack", selectPanel.transform);
            tankSelect.Shows(selectPanel);

            // Into battle: the curtain closes, an interstitial shows unless ads were removed, the level loads.
            loading.Loading(NELoading.Action.Show, adCheck);
            // adCheck holds two conditional moves: with ads on it goes to battleAd, and with ads
            // off it goes straight to startGame.
            var withAds = adCheck.MovesTo<NEConMoveTo>(battleAd);
            withAds.UseWithAdsState = AdsState.On;
            adCheck.MovesTo<NEConMoveTo>(startGame).UseWithAdsState = AdsState.Off;
            // battleAd shows the interstitial under the id battle, then moves on to startGame.
            var ad = battleAd.Event<NEShowInterstitial>();
            ad.nextNode = startGame;
            ad.adId = "battle";
            startGame.Event<NEStartGame>();

            var settingsPanel = Obj("SettingsPanel", ui);
            var s = settingsPanel.Add<Settings>();
            s.soundSlider = Obj("SoundSlider", settingsPanel.transform).Add<UISlider>();
            s.musicSlider = Obj("MusicSlider", settingsPanel.transform).Add<UISlider>();
            s.soundEnabled = Sprite("SoundOn", settingsPanel.transform, "sound_on").gameObject;
            s.soundDisabled = Sprite("SoundOff", settingsPanel.transform, "sound_off").gameObject;
            s.musicEnabled = Sprite("MusicOn", settingsPanel.transform, "music_on").gameObject;
            s.musicDisabled = Sprite("MusicOff", settingsPanel.transform, "music_off").gameObject;
            Button<MoveBackButton>("SettingsBack", settingsPanel.transform);
            settings.Shows(settingsPanel);
            // Both transitions drive the same title tween: forward on the way into settings, in
            // reverse on the way back to main.
            Slide(toSettings, title, NETween.Direction.Forward, settings);
            Slide(fromSettings, title, NETween.Direction.Reverse, main);

            exit.Event<ExitSequence>().adId = "exit";

            Curtain(ui);
            // Built after every node has its events; start is the first node and exit the node for
            // leaving.
            var menu = Obj("Menu").Add<Menu>();
            menu.startNode = start;
            menu.exitNode = exit;
        }

        static void Slide(MenuNode node, UITweener tween, NETween.Direction direction, MenuNode next)
        {
            var slide = node.Event<NETween>();
            slide.tween = tween;
            slide.direction = direction;
            slide.nextNode = next;
        }

        /// <summary>A campaign level marker: open and locked objects with colliders, stars, its number.</summary>
        static void Marker(Transform world, int level, MenuNode map, GameObject tank, Camera camera)
        {
            // Level n sits at x = (n − 1) × 6, so level 4 is at 18. Its tank spot is 1.5 toward
            // the camera on z, and its number floats 1 above.
            var marker = Obj("Level" + level, world, (level - 1) * 6, 0, 0);
            var button = marker.Add<LevelButton3D>();
            button.level = level;
            // The open and locked cubes take identical vectors, so they overlap exactly;
            // LevelButton3D is handed both.
            button.availableObj = Cube("Level" + level + "Open", marker.transform, new Vector3(0, 0.25f, 0), new Vector3(1, 0.5f, 1));
            button.unavailableObj = Cube("Level" + level + "Locked", marker.transform, new Vector3(0, 0.25f, 0), new Vector3(1, 0.5f, 1));
            button.playerTankPosition = Obj("Level" + level + "TankSpot", marker.transform, 0, 0, -1.5f).transform;
            button.levelText = Obj("Level" + level + "Text", marker.transform, 0, 1, 0).Add<TextMesh>();
            // Three stars per level, named after the level and numbered 1 to 3, e.g. Level2Star3.
            button.stars = new GameObject[3];
            for (int i = 0; i < 3; i++)
                button.stars[i] = Sprite("Level" + level + "Star" + (i + 1), marker.transform, "star").gameObject;
            button.playerTankPrefab = tank;
            // A marker's nextNode is map itself, not a later node.
            button.nextNode = map;
            // The chained assignment gives both button and moveArea the marker's own transform.
            button.button = button.moveArea = marker.transform;
            button.mainCamera = camera;
        }

        /// <summary>One tank of the tank-select carousel; the first is centred at start.</summary>
        static void Item(UICenterOnChild carousel, TankType type, int index, GameObject fight)
        {
            // Index i puts the item at x = i × 300, e.g. Devastator at index 3 sits at 900.
            var go = Obj(type + "Item", carousel.transform, index * 300, 0, 0);
            go.Add<BoxCollider>();
            var item = go.Add<TankSelectItem>();
            item.tankType = type;
            item.centerOnChild = carousel;
            item.lockedWidget = Sprite(type + "Locked", go.transform, "lock").gameObject;
            // The required-level label is a child of the lock sprite, not of the item.
            item.requiredLevelLabel = Label(type + "ReqLevel", item.lockedWidget.transform);
            item.unlockedWidget = Sprite(type + "Unlocked", go.transform, type + "Icon").gameObject;
            // Every item gets the same Fight button object, the one that moves to loading.
            item.PlayButton = fight;
            item.centerOnStart = index == 0;
        }
    }
}
