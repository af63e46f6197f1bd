/*
 * Builds the boot scene's objects in code: a player holding the version, a tank data manager with
 * four tank entries, music and sound players with placeholder clips, an ads manager wired to its
 * two providers, a level-loading controller, and a menu whose start node carries the load-menu
 * event. The player, tank data manager, sound player, ads manager and level-loading controller go
 * through Kept and so survive scene loads. Tank assembles each entry as a child of the manager,
 * with one stat row per level and a prefab for each team.
 */
using Ads;
using RENLEZA;
using RENLEZA.Game;
using RENLEZA.UI;
using RENLEZA.UI.Nodes;
using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Build index 0: the objects kept for the whole run, and a menu whose start node opens the menu scene.
    /// </summary>
    public static class BootScene
    {
        public static void Build()
        {
            Kept("Player").Add<Player>().currentVersion = "1.0";

            var manager = Kept("TankDataManager").Add<TankDataManager>();
            // Entries keep this order in tanksData; the Devastator repeats the Battle Tank's
            // numbers except for a price of 0, and it is the only entry whose team-one prefab asks
            // for power-ups.
            manager.tanksData = new[]
            {
                Tank(manager.transform, TankType.BattleTank, "Battle Tank", 0, 3, 3, 1, 2, 50),
                Tank(manager.transform, TankType.ScoutTank, "Scout Tank", 1, 2, 5, 1, 3, 80),
                Tank(manager.transform, TankType.HeavyTank, "Heavy Tank", 2, 5, 2, 2, 1, 120),
                Tank(manager.transform, TankType.Devastator, "Devastator", 0, 3, 3, 1, 2, 0, true),
            };

            // The music player is made with Obj, not Kept, so it gets no DontDestroyOnLoad
            // component, unlike the sound player below.
            var music = Obj("MusicPlayer");
            music.Add<AudioSource>();
            var player = music.Add<MusicPlayer>();
            player.menu_List = new System.Collections.Generic.List<AudioClip> { Clip("menu_theme_1", 120), Clip("menu_theme_2", 120) };
            player.game_List = new System.Collections.Generic.List<AudioClip> { Clip("battle_theme", 120) };

            var sound = Kept("SoundPlayer");
            sound.Add<AudioSource>();
            sound.Add<SoundPlayer>().click = Clip("click");

            var ads = Kept("AdsManager");
            var adsManager = ads.Add<AdsManager>();
            adsManager.admob = ads.Add<AdmobManager>();
            adsManager.adcash = ads.Add<AdcashManager>();

            Kept("LevelLoadingController").Add<LevelLoadingController>();

            // Node gets a null parent, so the start node stands at the scene root, apart from the
            // BootMenu object that points to it.
            var start = Node("start", null);
            start.Event<NELoadMenu>();
            var menu = Obj("BootMenu").Add<Menu>();
            menu.startNode = start;
        }

        /// <summary>
        /// Every object made here carries Utility.DontDestroyOnLoad before it is returned, so
        /// callers only add their own components.
        /// </summary>
        static GameObject Kept(string name)
        {
            var go = Obj(name);
            go.Add<Utility.DontDestroyOnLoad>();
            return go;
        }

        /// <summary>A tank with stat rows for levels 0 (locked) to 3; each level adds to its base stats.</summary>
        static TankData Tank(Transform parent, TankType type, string tankName, int reqLevel, int health, int speed, int damage, int fireRate, int price, bool powerUps = false)
        {
            // The tank's object is named after its type and parented to the manager; its icon
            // texture is named after the type with Icon appended.
            var data = Obj(type.ToString(), parent).Add<TankData>();
            data.tankType = type;
            data.tankName = tankName;
            data.reqLevel = reqLevel;
            data.tankIcon = Tex(type + "Icon");
            data.levelStats = new TankLevelStats[4];
            for (int level = 0; level < 4; level++)
            {
                var stats = Obj("Level" + level, data.transform).Add<TankLevelStats>();
                // up is 0 for levels 0 and 1, then 1 and 2, so a Scout Tank with speed 5 gets
                // speeds 5, 5, 6, 7; damage adds up / 2 in integer division, so only level 3 adds
                // 1.
                int up = Mathf.Max(0, level - 1);
                stats.health = health + up;
                stats.speed = speed + up;
                stats.damage = damage + up / 2;
                stats.fireRate = fireRate + up;
                // Only levels 1 and 2 cost anything: for the Heavy Tank, priced 120, the four rows
                // cost 0, 120, 240 and 0.
                stats.upgradePrice = level == 0 || level == 3 ? 0 : price * level;
                data.levelStats[level] = stats;
            }
            // The powerUps flag reaches only the team-one prefab; team two is always built with
            // false.
            data.tankPrefabTeam1 = Tanks.Prefab(type, Team.Team1, powerUps);
            data.tankPrefabTeam2 = Tanks.Prefab(type, Team.Team2, false);
            return data;
        }
    }
}
