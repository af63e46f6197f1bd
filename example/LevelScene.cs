/*
 * Builds a level scene for a given number: collision rules between team layers, a following
 * camera, the game's controllers, win rules that differ by level, a ground collider, enemies with
 * drops and movers, a patrol setup and walls. The in-game menu is built as a prefab and handed to
 * AddGameMenu, its nodes chained by events into pause, win and lose flows that end in loading the
 * menu, the next level or a restart. Level 2 adds a third enemy through a PrefabLoader, and the
 * next-level button is made only for levels below Count.
 */
using RENLEZA;
using RENLEZA.Game;
using RENLEZA.Game.Attack;
using RENLEZA.Game.Attack.Targets;
using RENLEZA.Game.Destroy;
using RENLEZA.Game.Move;
using RENLEZA.Game.Move.Patterns;
using RENLEZA.Game.UI;
using RENLEZA.UI;
using RENLEZA.UI.Game;
using RENLEZA.UI.Nodes;
using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Build indices 3 and 4: a walled arena with the player's start point, enemy tanks and an
    /// enemy base; Level2 has one more enemy, placed by a PrefabLoader, and is won by destroying the base.
    /// </summary>
    public static class LevelScene
    {
        /// <summary>
        /// The ground has its own layer so that tanks and bullets can be set to pass through it.
        /// </summary>
        const int GroundLayer = 12;
        /// <summary>The level scenes the build list holds; the last has no next level.</summary>
        public const int Count = 2;

        public static void Build(int level)
        {
            // Each team's bullets pass through its own tanks and through one another; the
            // collision matrix is global physics state, so these settings stay for later scenes
            // too.
            Physics.IgnoreLayerCollision(Target.T1TanksLayer, Target.T1BulletsLayer);
            Physics.IgnoreLayerCollision(Target.T2TanksLayer, Target.T2BulletsLayer);
            Physics.IgnoreLayerCollision(Target.T1BulletsLayer, Target.T1BulletsLayer);
            Physics.IgnoreLayerCollision(Target.T2BulletsLayer, Target.T2BulletsLayer);
            // The loop covers every layer from T1TanksLayer to T2BulletsLayer inclusive, so the
            // ground ignores all four team layers only while they fall inside that range.
            for (int layer = Target.T1TanksLayer; layer <= Target.T2BulletsLayer; layer++)
                Physics.IgnoreLayerCollision(GroundLayer, layer);

            Obj("DynamicSettings").Add<DynamicSettings>();
            // The camera starts 8 up and 12 back, pitched 50 degrees down; SmoothFollow is given
            // distance 8, height 10 and x and z limits of -100 and 100.
            var camera = Obj("LevelCamera", null, 0, 8, -12);
            camera.transform.rotation = Quaternion.Euler(50, 0, 0);
            camera.Add<Camera>();
            camera.Add<BloomController>();
            var follow = camera.Add<Utility.SmoothFollow>();
            follow.Distance = 8;
            follow.Height = 10;
            follow.constXMin = follow.constZMin = -100;
            follow.constXMax = follow.constZMax = 100;
            // The menu prefab is built per level, since its win panel gets a next-level button
            // only below Count.
            Obj("AddGameMenu").Add<AddGameMenu>().gameMenuPref = GameMenuPrefab(level);

            var events = Obj("GameEvents").Add<GameEvents>();
            events.teamStats1 = Stats(events.transform, Team.Team1);
            events.teamStats2 = Stats(events.transform, Team.Team2);
            var targets = Obj("TargetManager").Add<TargetManager>();
            // Providers are listed team one first, then team two, each parented under the manager.
            targets.targetProviders = new[] { Provider(targets.transform, Team.Team1), Provider(targets.transform, Team.Team2) };
            Obj("CombineController").Add<CombineController>();
            Obj("NetLevelSetup").Add<NetLevelSetup>();
            var inst = Obj("InstController").Add<InstController>();
            // One start point per team: team one at z = -6, team two at z = 6.
            inst.team1StartPos = new[] { Obj("StartPoint1", null, 0, 0, -6).transform };
            inst.team2StartPos = new[] { Obj("StartPoint2", null, 0, 0, 6).transform };
            Obj("LevelController").Add<LevelController>();
            Obj("GoldReward").Add<GoldReward>();
            Obj("PlayerStats").Add<PlayerStats>();
            Obj("PUController").Add<PUController>();
            var rules = Obj("Rules");
            // On level 1 team one wins through KillAllToWin; from level 2 on through GetFragsToWin
            // aimed at team two's targets.
            if (level == 1)
                rules.Add<KillAllToWin>().WorksFor = Team.Team1;
            else
            {
                var frags = rules.Add<GetFragsToWin>();
                frags.WorksFor = Team.Team1;
                frags.KillTargetsOfTeam = Team.Team2;
            }
            // Every level also adds a KillAllToWin for team two, so on level 1 the Rules object
            // carries two KillAllToWin components with different teams.
            rules.Add<KillAllToWin>().WorksFor = Team.Team2;

            // A 1-unit-thick box centred at y = -0.5 puts the ground's top at y = 0; at 40 by 40
            // it reaches past the walls at ±10.5.
            var ground = Obj("Ground", null, 0, -0.5f, 0).Add<BoxCollider>();
            ground.size = new Vector3(40, 1, 40);
            ground.gameObject.layer = GroundLayer;

            // RoamArea spans x -8 to -2 and z 2 to 8, the side of the arena where the enemies
            // stand.
            Area("RoamArea", -8, -2, 2, 8);
            // enemies stays null, so every enemy and the loader are roots of the scene, as Enemy's
            // targeting needs.
            Transform enemies = null;
            // Both drop prefabs are shared by all enemies: gold worth 5 and health worth 1.
            var drops = new[] { Drop("GoldDrop", DropController.DropType.Gold, 5), Drop("HealthDrop", DropController.DropType.Health, 1) };
            // Tank 1 moves with MovingAI, tank 2 with plain Moving plus the patterns from Patrol,
            // and the base passes null, which Enemy reads as the base.
            Enemy(Obj("EnemyTank1", enemies, -5, 0, 5), drops, typeof(MovingAI));
            Patrol(Enemy(Obj("EnemyTank2", enemies, 5, 0, 5), drops, typeof(Moving)));
            Enemy(Obj("EnemyBase", enemies, 0, 0, 8), drops, null);
            if (level == 2)
            {
                // The third tank is set up on a prefab rather than in the scene; the loader at
                // (-4, 0, 3) is given that prefab.
                var prefab = Host.Prefab("EnemyTank3");
                Enemy(prefab, drops, typeof(MovingAI));
                Obj("EnemyLoader", enemies, -4, 0, 3).Add<Utility.PrefabLoader>().prefab = prefab;
            }

            Walls();
        }

        static TeamStats Stats(Transform parent, Team team)
        {
            var stats = Obj(team + "Stats", parent).Add<TeamStats>();
            stats.team = team;
            return stats;
        }

        static TargetProvider Provider(Transform parent, Team team)
        {
            var provider = Obj(team + "Targets", parent).Add<TargetProvider>();
            provider.team = team;
            return provider;
        }

        /// <summary>A move area from corner markers; its first point is not counted, as MoveArea does.</summary>
        static MoveArea Area(string name, float minX, float maxX, float minZ, float maxZ)
        {
            // points[0] is an empty marker at the area's own position; the bounds come from the
            // corner cubes at indices 1 and 2, so the order must stay as it is.
            var area = Obj(name).Add<MoveArea>();
            area.points = new[]
            {
                Obj(name + "Origin", area.transform).transform,
                Cube(name + "Corner1", area.transform, new Vector3(minX, 0, minZ), Vector3.one * 0.2f).transform,
                Cube(name + "Corner2", area.transform, new Vector3(maxX, 0, maxZ), Vector3.one * 0.2f).transform,
            };
            // The corner cubes only mark positions, so their box colliders are destroyed and the
            // markers block nothing.
            foreach (var collider in area.GetComponentsInChildren<BoxCollider>())
                Object.DestroyImmediate(collider);
            return area;
        }

        /// <summary>An enemy tank (with its mover) or, without one, the enemy base: it can be destroyed,
        /// shoots what it sees and drops rewards. Bullets and sight look at the root of what they hit,
        /// so targets stand at the root of the scene.</summary>
        static GameObject Enemy(GameObject go, GameObject[] drops, System.Type mover)
        {
            // The root goes on team two's tank layer, so team two's bullets pass through it under
            // the rules set in Build.
            go.layer = Target.T2TanksLayer;
            bool isBase = mover == null;
            // The base is dark red at size 2 and its rigidbody is made kinematic, so collisions do
            // not push it; tanks stay red at size 1.
            Tanks.Hull(go, isBase ? "darkred" : "red", isBase ? 2 : 1);
            if (isBase)
                go.GetComponent<Rigidbody>().isKinematic = true;
            var destroyable = go.Add<Destroyable>();
            // A base takes 4 hit points and a tank 2; the gold reward below is 30 and 10.
            destroyable._hpMax = isBase ? 4 : 2;
            Tanks.Explodes(destroyable, go.transform);
            var target = go.Add<Target>();
            target.team = Team.Team2;
            target.Type = isBase ? TargetType.Base : TargetType.Tank;
            var attacker = go.Add<AttackerAI>();
            // The tower made here is also handed to MovingAI below, so shooting and steering share
            // one turret.
            attacker.tankTower = Tanks.Tower(go.transform, Tanks.Bullet(Target.T2BulletsLayer, -1));
            attacker.shotClip = Clip("enemy_shot");
            // It fires at most every 3 seconds, spread by 1.5.
            attacker.shotDelay = 3;
            attacker.shotSpread = 1.5f;
            var reward = go.Add<DropReward>();
            reward.goldReward = isBase ? 30 : 10;
            // Each drop becomes a variant with its controller's value and a chance of 60 for gold,
            // 40 for any other type; with the drops built in Build that is gold 5 at 60 and health
            // 1 at 40.
            reward.DropVariants = new DropReward.DropVariant[drops.Length];
            for (int i = 0; i < drops.Length; i++)
            {
                var controller = drops[i].GetComponent<DropController>();
                reward.DropVariants[i] = new DropReward.DropVariant { Drop = drops[i], Value = controller.value, Chance = controller.dropType == DropController.DropType.Gold ? 60 : 40 };
            }
            if (!isBase)
            {
                // mover is a Type, so the non-generic AddComponent is used and the result cast to
                // Moving; a type not derived from Moving makes the cast throw.
                var moving = (Moving)go.AddComponent(mover);
                moving.maxSpeed = 150;
                // Each mover gets its own empty Director child under the tank.
                moving.directorTform = Obj("Director", go.transform).transform;
                if (moving is MovingAI movingAI)
                {
                    // Only MovingAI gets the 3-second start delay and the attacker's tower.
                    movingAI.startNavTime = 3;
                    movingAI.tankTower = attacker.tankTower;
                }
            }
            return go;
        }

        /// <summary>Roams an area or drives to a checkpoint; a zone on the way sends it to another checkpoint.</summary>
        static void Patrol(GameObject tank)
        {
            // Two options with equal chance 1: roam PatrolArea (x and z from 2 to 8) or drive to
            // the checkpoint at (5, 0, -1).
            var roam = Area("PatrolArea", 2, 8, 2, 8).gameObject;
            var toCheckpoint = Obj("Checkpoint").Add<MPToCheckpoint>();
            toCheckpoint.ThisDestination = new Vector3(5, 0, -1);
            var options = Obj("PatrolOptions").Add<MovementPatternOptions>();
            options.Options = new[]
            {
                new MovementPatternOptions.PatternOption { Pattern = roam.Add<MPRoamArea>(), Chance = 1 },
                new MovementPatternOptions.PatternOption { Pattern = toCheckpoint, Chance = 1 },
            };
            var back = Obj("BackCheckpoint").Add<MPToCheckpoint>();
            back.ThisDestination = new Vector3(7, 0, 7);
            // The trigger zone at (5, 0.5, 1) lies on the straight line from the tank's start at
            // (5, 0, 5) to that checkpoint; its own options hold one pattern, back to (7, 0, 7).
            var zone = Obj("PatrolZone", null, 5, 0.5f, 1);
            zone.Add<BoxCollider>().isTrigger = true;
            var zoneOptions = zone.Add<MovementPatternOptions>();
            zoneOptions.Options = new[] { new MovementPatternOptions.PatternOption { Pattern = back, Chance = 1 } };
            zone.Add<ChangeOptionsOnTouch>().Options = zoneOptions;
            var patterns = tank.Add<MovingByPatterns>();
            // Only the tank carries MovingByPatterns; the options, checkpoints and zone all stand
            // at the scene root.
            patterns.CurrentOptions = options;
        }

        static GameObject Drop(string name, DropController.DropType type, int value)
        {
            // The pickup is a trigger sphere on the prefab root with 10 seconds of life and 3
            // blinks of 0.2 seconds.
            var drop = Host.Prefab(name);
            var sphere = drop.Add<SphereCollider>();
            sphere.isTrigger = true;
            var controller = drop.Add<DropController>();
            controller.dropType = type;
            controller.value = value;
            controller.speed = 90;
            controller.liveTime = 10;
            controller.blinkDuration = 0.2f;
            controller.blinkCount = 3;
            var model = Cube(name + "Model", drop.transform, Vector3.zero, Vector3.one * 0.4f);
            // The model's cube collider is removed so that only the trigger sphere collides.
            Object.DestroyImmediate(model.GetComponent<Collider>());
            // The model's renderer is the only one listed, and the only renderer the prefab gets
            // here.
            controller.renderers = new[] { model.GetComponent<Renderer>() };
            return drop;
        }

        /// <summary>The arena's walls, merged into one mesh; the inner barrier's collider is made by ColliderMaker from its posts.</summary>
        static void Walls()
        {
            // Walls at ±10.5 with thickness 1 leave a 20 by 20 interior; CombineChildren sits on
            // their shared parent.
            var walls = Obj("Walls").Add<CombineChildren>().transform;
            Cube("NorthWall", walls, new Vector3(0, 0.5f, 10.5f), new Vector3(22, 1, 1));
            Cube("SouthWall", walls, new Vector3(0, 0.5f, -10.5f), new Vector3(22, 1, 1));
            Cube("EastWall", walls, new Vector3(10.5f, 0.5f, 0), new Vector3(1, 1, 20));
            Cube("WestWall", walls, new Vector3(-10.5f, 0.5f, 0), new Vector3(1, 1, 20));
            // The barrier is a child of Walls, so its posts at x -6 and -3 fall under the same
            // combining parent, and each post keeps its cube collider.
            var barrier = Obj("Barrier", walls);
            barrier.Add<Utility.ColliderMaker>();
            Cube("BarrierPost1", barrier.transform, new Vector3(-6, 0.5f, 0), Vector3.one);
            Cube("BarrierPost2", barrier.transform, new Vector3(-3, 0.5f, 0), Vector3.one);
        }

        /// <summary>The in-game menu that AddGameMenu adds: HUD and controls, pause, win and lose screens, the curtain.</summary>
        static GameObject GameMenuPrefab(int level)
        {
            // Everything below is parented under this prefab root, so the whole menu moves as one
            // object.
            var prefab = Host.Prefab("GameMenu");
            var root = prefab.transform;
            var menu = prefab.Add<SingleplayerMenu>();
            // PlayerControls on the root is wired to the stick and shot button made in the HUD.
            var controls = prefab.Add<PlayerControls>();

            var hud = Obj("HUD", root).transform;
            var bar = Obj("HealthBar", hud);
            var health = bar.Add<UIHealthBar>();
            health.anchor = bar.Add<UIWidget>();
            // The heart icon is its own prefab, handed to UIHealthBar as healthIconPrefab; the
            // bar's anchor is a UIWidget on the same object.
            var icon = Host.Prefab("HealthIcon");
            icon.Add<UISprite>().spriteName = "heart";
            icon.Add<HealthIcon>().hideSpeed = 4;
            health.healthIconPrefab = icon;
            var reward = Obj("Reward", hud);
            var rewardLabel = reward.Add<GoldLabelUpdate>();
            rewardLabel.goldLabel = Label("RewardLabel", reward.transform, "0");
            rewardLabel.animationMode = GoldLabelUpdate.AnimationMode.Fast;
            // The HUD reward label animates in Fast mode; the final reward on the win node uses
            // Full.
            reward.Add<GoldRewardUI>().goldLabelUpdate = rewardLabel;
            Obj("LevelTitle", hud).Add<UILevelLabel>().levelLabel = Label("LevelLabel", hud);
            var stick = Sprite("Stick", hud, "stick").gameObject;
            stick.Add<UIEventTrigger>();
            var dynamicStick = stick.Add<DynamicStick>();
            // StickControl and PlayerControls both point to the same DynamicStick.
            stick.Add<StickControl>().ds = dynamicStick;
            controls.joystick = dynamicStick;
            controls.shotButton = Button<ShotButton>("ShotButton", hud);

            var nodes = Obj("GameNodes", root).transform;
            // All nodes are made before any event so events can refer to any of them; only
            // PauseMenu and GameGUI have back nodes, pointing at each other, so back from the game
            // pauses and back from pause resumes.
            var waitReady = Node("waitReady", nodes);
            var hideLoading = Node("hideLoading", nodes);
            var gameGUI = Node("GameGUI", nodes);
            var pause = Node("PauseMenu", nodes, gameGUI);
            gameGUI.backNode = pause;
            var loadMenu = Node("loadMenu", nodes);
            var pauseToMenu = Node("pauseToMenu", nodes);
            var win = Node("WinMenu", nodes);
            var video = Node("video", nodes);
            var toNext = Node("toNext", nodes);
            var nextAd = Node("nextAd", nodes);
            var loadNext = Node("loadNext", nodes);
            var toMenu = Node("toMenu", nodes);
            var lose = Node("LoseMenu", nodes);
            var restart = Node("restart", nodes);
            var doRestart = Node("doRestart", nodes);
            var loseToMenu = Node("loseToMenu", nodes);

            // waitReady is the start node and carries no events here; hideLoading hides the
            // curtain with no next node and only loads an interstitial.
            hideLoading.Loading(NELoading.Action.Hide, null);
            hideLoading.Event<NEShowInterstitial>().action = NEShowInterstitial.Action.LoadOnly;
            var guiPanel = Obj("GameGUIPanel", root);
            MoveTo("PauseButton", guiPanel.transform, pause);
            // Shows deactivates the panel now; the pause button lives under that panel on the
            // root, not under the node.
            gameGUI.Shows(guiPanel);

            var pausePanel = Obj("PausePanel", root);
            MoveTo("ResumeButton", pausePanel.transform, gameGUI);
            MoveTo("PauseMenuButton", pausePanel.transform, pauseToMenu);
            pause.Shows(pausePanel);
            // Timescale is switched off while the pause node is active and on again when it goes.
            var timescale = pause.Event<ToggleTimescale>();
            timescale.OnActive = ToggleAction.Disable;
            timescale.OnInactive = ToggleAction.Enable;
            // Pausing to the menu shows the curtain first, then loadMenu carries the load-menu
            // event; the win and lose paths reuse the same loadMenu node.
            pauseToMenu.Loading(NELoading.Action.Show, loadMenu);
            loadMenu.Event<NELoadMenu>();

            var winPanel = Obj("WinPanel", root).transform;
            // The three stat rows hang on the win node itself, with their value and star widgets
            // in the win panel.
            Stat(win, winPanel, GameStat.Accuracy);
            Stat(win, winPanel, GameStat.Health);
            Stat(win, winPanel, GameStat.Kills);
            var finalReward = win.gameObject.Add<GoldLabelUpdate>();
            finalReward.goldLabel = Label("FinalReward", winPanel, "0");
            finalReward.animationMode = GoldLabelUpdate.AnimationMode.Full;
            win.gameObject.Add<GoldRewardFinalUI>().goldLabelUpdate = finalReward;
            Button<DoubleRewardButton>("DoubleButton", winPanel);
            MoveTo("VideoButton", winPanel, video);
            // With Count at 2, level 1 gets a next-level button and level 2 does not.
            if (level < Count)
                MoveTo("NextLevelButton", winPanel, toNext);
            MoveTo("WinMenuButton", winPanel, toMenu);
            win.Shows(winPanel.gameObject);
            // The video path shows a video, doubles the reward, then moves back to the win node.
            video.Event<NEShowVideo>();
            video.Event<NEDoubleReward>();
            video.MovesTo<NEMoveTo>(win);
            // The next-level path adds the gold reward, shows the curtain, shows the interstitial
            // with id "next", then loads the next level; the win menu button also adds the reward
            // before loading the menu.
            toNext.Event<NEAddGoldReward>();
            toNext.Loading(NELoading.Action.Show, nextAd);
            var ad = nextAd.Event<NEShowInterstitial>();
            ad.nextNode = loadNext;
            ad.adId = "next";
            loadNext.Event<NELoadNext>();
            toMenu.Event<NEAddGoldReward>();
            toMenu.Loading(NELoading.Action.Show, loadMenu);

            var losePanel = Obj("LosePanel", root);
            // The restart path shows the curtain, then restarts; neither lose path adds a gold
            // reward.
            MoveTo("RestartButton", losePanel.transform, restart);
            MoveTo("LoseMenuButton", losePanel.transform, loseToMenu);
            lose.Shows(losePanel);
            restart.Loading(NELoading.Action.Show, doRestart);
            doRestart.Event<NERestart>();
            loseToMenu.Loading(NELoading.Action.Show, loadMenu);

            // The curtain is built last, as a direct child of the root.
            Curtain(root);
            // The start, exit and hide-loading nodes and the four screen nodes are handed to
            // SingleplayerMenu here, once every node has its events.
            menu.startNode = waitReady;
            menu.exitNode = pause;
            menu.hideLoading = hideLoading;
            menu.GameGUI = gameGUI;
            menu.PauseMenu = pause;
            menu.WinMenu = win;
            menu.LoseMenu = lose;
            return prefab;
        }

        /// <summary>One result row: the value and star live in the win panel, the stat that fills them on its node.</summary>
        static void Stat(MenuNode win, Transform panel, GameStat stat)
        {
            // Row names come from the enum value: Accuracy gives AccuracyStat, AccuracyValue and
            // AccuracyStar.
            var row = Obj(stat + "Stat", win.transform).Add<UIGameStat>();
            row.gameStat = stat;
            row.valueLabel = Label(stat + "Value", panel, "0");
            row.starWidget = Sprite(stat + "Star", panel, "star");
        }
    }
}
