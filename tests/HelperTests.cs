/*
 * Checks single components of the game away from any scene. Each fact builds the objects it needs
 * with the Example.Build helpers, wakes them, and advances time by Host.Frame or Host.Run before
 * asserting positions, depths, materials, activity, label texts or volumes. The last three facts
 * share two builders. Level assembles the menu, events, camera, ground and power-up controller
 * around PlayerControls. Tank, built after it, assembles a player tank with a tower, a bullet
 * prefab and an attacker.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using RENLEZA;
using RENLEZA.Game;
using RENLEZA.Game.Attack;
using RENLEZA.Game.Move;
using RENLEZA.Game.UI;
using RENLEZA.UI;
using RENLEZA.UI.Game;
using UnityEngine;
using Utility;
using Xunit;
using static Example.Build;

namespace Tests
{
    /// <summary>
    /// Level-building helpers and calls that no scene of the example makes, each on objects built
    /// here in an empty world. Helpers that work when enabled are built under an inactive root that
    /// is then switched on, as a scene load wakes its objects.
    /// </summary>
    public class HelperTests : GameTest
    {
        /// <summary>
        /// Passing false leaves the game unstarted, so the world holds only what each fact builds.
        /// </summary>
        public HelperTests() : base(false)
        {
        }

        /// <summary>
        /// Adds the DynamicSettings object that the spawner and Stat facts create before their
        /// components run.
        /// </summary>
        static void Settings()
        {
            Obj("DynamicSettings").Add<DynamicSettings>();
        }

        [Fact]
        public void RoundSnapsPositionsHalfAwayFromZeroWithWallHeights()
        {
            // With roundValue 2, values snap to halves, rounding away from zero. 1.25 becomes 1.5,
            // -1.25 becomes -1.5, and 0.74 doubles to 1.48, rounds to 1 and halves to 0.5. The
            // wall's y of 2 with scale 1.5 ends at 0.25, and the group's y of 2 ends at 0.5, so
            // heights follow their own rule.
            var root = Obj("Walls").Hidden();
            var a = Obj("a", root.transform, 1.25f, -1.25f, 0.2f);
            var wall = Obj("wall big", root.transform, 0.7f, 2, 3.3f);
            wall.transform.localScale = new Vector3(1, 1.5f, 1);
            var group = Obj("WallGroup", root.transform, -0.3f, 2, 0);
            var b = Obj("b", group.transform, 0.74f, 0, 0);
            root.Add<Round>().roundValue = 2;

            root.SetActive(true);

            Assert.Equal(new Vector3(1.5f, -1.5f, 0), a.transform.localPosition);
            Assert.Equal(new Vector3(0.5f, 0.25f, 3.5f), wall.transform.localPosition);
            Assert.Equal(new Vector3(-0.5f, 0.5f, 0), group.transform.localPosition);
            Assert.Equal(new Vector3(0.5f, 0, 0), b.transform.localPosition);
        }

        [Fact]
        public void SetDepthNumbersWidgetsByDistanceFromTheRootInactiveOnesToo()
        {
            var panel = Obj("Panel").Hidden();
            var back = panel.Add<UISprite>();
            var label = Label("Row", panel.transform);
            var icon = Sprite("Icon", label.transform, "icon");
            icon.gameObject.SetActive(false);
            panel.Add<SetDepth>().depth = 10;

            panel.SetActive(true);

            // Depths count up from the root's 10 by nesting: the panel's own sprite is 10, the
            // label one level down is 11, and the inactive icon under the label is 12.
            Assert.Equal(new[] { 10, 11, 12 }, new UIWidget[] { back, label, icon }.Select(w => w.depth));
        }

        [Fact]
        public void RepaintSwapsOneSharedMaterialForAnother()
        {
            var root = Obj("Houses").Hidden();
            Material grey = Mat("grey"), red = Mat("red"), blue = Mat("blue");
            // Three houses: two share grey and one holds red.
            var renderers = new[] { grey, red, grey }.Select((m, i) =>
            {
                var r = Cube("House" + i, root.transform, new Vector3(i * 2, 0, 0), Vector3.one).GetComponent<Renderer>();
                r.sharedMaterial = m;
                return r;
            }).ToArray();
            var repaint = root.Add<Repaint>();
            repaint.from = grey;
            repaint.to = blue;

            root.SetActive(true);

            // Only renderers holding from are given to; the red house keeps its material.
            Assert.Equal(new[] { blue, red, blue }, renderers.Select(r => r.sharedMaterial));
        }

        [Fact]
        public void CombineChildrenShowsTheMergedMeshOnAnObjectWithItsOwnRenderer()
        {
            var crate = Cube("Crate", null, Vector3.zero, Vector3.one);
            Cube("Lid", crate.transform, Vector3.up, Vector3.one);
            crate.Add<CombineChildren>();
            // Two frames give CombineChildren its turn. The merged mesh then holds both cubes'
            // vertices, 8 each as this host builds a cube, on the crate's own enabled renderer.
            Host.Frame();
            Host.Frame();
            Assert.True(crate.GetComponent<Renderer>().enabled);
            Assert.Equal(2 * 8, crate.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
        }

        [Fact]
        public void EnableRenderersTurnsChildRenderersBackOn()
        {
            var root = Obj("Combined");
            var renderers = new[] { 0, 1 }.Select(i => Cube("Part" + i, root.transform, new Vector3(i, 0, 0), Vector3.one).GetComponent<Renderer>()).ToArray();
            foreach (var r in renderers)
                r.enabled = false;
            root.Add<EnableRenderers>();

            // One frame is enough for EnableRenderers to switch both disabled child renderers back
            // on.
            Host.Frame();

            Assert.All(renderers, r => Assert.True(r.enabled));
        }

        [Fact]
        public void SpawnTankWaitsItsDelayThenShowsTankAndEffectAndGoes()
        {
            Settings();
            var tank = Obj("Tank").Hidden();
            // The delay falls between 0.5 and 1 s. At 0.4 s the tank is still hidden. By 1.1 s it
            // is shown, the flash is moved under it, and the spawner is gone, which Unity's bool
            // conversion reports as false.
            var spawner = Obj("Spawner").Add<SpawnTank>();
            spawner.minSpawnDelay = 0.5f;
            spawner.maxSpawnDelay = 1;
            spawner.particle = Obj("Flash", spawner.transform).Hidden();

            spawner.Spawn(tank);
            Host.Run(0.4f);
            Assert.False(tank.activeSelf);

            Host.Run(0.7f);
            Assert.True(tank.activeSelf);
            Assert.True(spawner.particle.activeInHierarchy);
            Assert.Same(tank.transform, spawner.particle.transform.parent);
            Assert.False(spawner);
        }

        [Fact]
        public void TweenControllerShowSlidesInAndHideSlidesOutAndDeactivates()
        {
            var panel = Obj("Panel").Hidden();
            var tween = panel.Add<TweenPosition>();
            tween.from = new Vector3(-500, 0, 0);
            tween.to = Vector3.zero;
            tween.duration = 0.3f;
            // The tween starts disabled so only the controller drives it. One frame after Show, x
            // lies strictly between -500 and 0, and after 0.4 s it reaches 0.
            tween.enabled = false;
            var controller = panel.Add<TweenController>();
            controller.forwardTweenPosition = tween;

            controller.Show();
            Assert.True(panel.activeSelf);
            Host.Frame();
            Assert.InRange(panel.transform.localPosition.x, -499, -1);
            Host.Run(0.4f);
            Assert.Equal(Vector3.zero, panel.transform.localPosition);
            Assert.True(panel.activeSelf);

            // Hide plays the slide back to from and then deactivates the panel.
            controller.Hide();
            Host.Run(0.4f);
            Assert.Equal(tween.from, panel.transform.localPosition);
            Assert.False(panel.activeSelf);
        }

        [Fact]
        public void StatSetsItsValueAtOnceCountsItsGoldUpAndShowsTheStar()
        {
            Settings();
            var stat = Obj("Accuracy").Add<Stat>();
            stat.valueLabelUpdate = Label("Value", stat.transform).gameObject.Add<GoldLabelUpdate>();
            stat.valueLabelUpdate.goldLabel = stat.valueLabelUpdate.GetComponent<UILabel>();
            stat.goldLabelUpdate = Label("Gold", stat.transform).gameObject.Add<GoldLabelUpdate>();
            stat.goldLabelUpdate.goldLabel = stat.goldLabelUpdate.GetComponent<UILabel>();
            stat.goldLabelUpdate.animationMode = GoldLabelUpdate.AnimationMode.Fast;
            stat.Star = Sprite("Star", stat.transform, "star");
            stat.Star.gameObject.SetActive(false);
            // One frame lets the components wake before SetStat is called.
            Host.Frame();

            // The value label shows 75 at once. The gold label counts toward 30 in Fast mode,
            // reading 5 after 0.1 s and 30 after a further second, and the star is shown.
            stat.SetStat(true, 75, 30);
            Host.Run(0.1f);
            Assert.Equal("75", stat.valueLabelUpdate.goldLabel.text);
            Assert.Equal("5", stat.goldLabelUpdate.goldLabel.text);
            Assert.True(stat.Star.gameObject.activeSelf);

            Host.Run(1);
            Assert.Equal("30", stat.goldLabelUpdate.goldLabel.text);
        }

        [Fact]
        public void MusicPlayerStifleLowersTheVolumeForATimeAndStopEndsTheMusic()
        {
            // The stored music volume is 0.6. Stifle(1) holds the source at 0.2 partway through
            // and returns it to 0.6 after about a second.
            MyUserSettings.SetMusicVolume(0.6f);
            var go = Obj("Music");
            var player = go.Add<MusicPlayer>();
            player.menu_List = new List<AudioClip> { Clip("menu_theme", 120) };
            player.game_List = new List<AudioClip>();
            var source = go.GetComponent<AudioSource>();
            Host.Frame();
            Assert.True(source.isPlaying);

            player.Stifle(1);
            Host.Run(0.5f);
            Assert.Equal(0.2f, source.volume);
            Host.Run(0.6f);
            Assert.Equal(0.6f, source.volume);

            player.Stop();
            Host.Run(1);
            Assert.False(source.isPlaying);
            // The theme is printed exactly once, so Stifle lowers the volume without restarting
            // the track.
            Assert.Single(Regex.Matches(Printed, @"\[sound\] menu_theme"));
        }

        [Fact]
        public void ShuffleKeepsTheSameItemsInAnotherOrder()
        {
            var items = Enumerable.Range(1, 10).ToList();

            // Sorting the list back shows that nothing was lost or duplicated; the second check
            // asks that the order changed.
            items.Shuffle();

            Assert.Equal(Enumerable.Range(1, 10), items.OrderBy(i => i));
            Assert.NotEqual(Enumerable.Range(1, 10), items);
        }

        /// <summary>What a level holds around the player's controls: the menu and events they
        /// listen to, a camera looking down on the ground, and the power-ups of the battle.</summary>
        static PlayerControls Level(PUController.PowerUps powerUps)
        {
            // Built hidden so all its components wake together at SetActive(true). The given
            // power-ups are marked as initialized, so nothing loads them from elsewhere.
            var level = Obj("Level").Hidden();
            level.Add<DynamicSettings>();
            level.Add<CombineController>();
            level.Add<NetLevelSetup>();
            var pu = level.Add<PUController>();
            pu.powerUps = powerUps;
            pu.isInited = true;
            Curtain(level.transform);
            var menu = Obj("GameMenu", level.transform).Add<GameMenu>();
            // One node serves as both the start node and the GameGUI.
            menu.startNode = menu.GameGUI = Node("GameGUI", menu.transform);
            menu.PauseMenu = Node("Pause", menu.transform);
            level.Add<GameEvents>();
            var controls = Obj("Controls", level.transform).Add<PlayerControls>();
            controls.joystick = Obj("Stick", controls.transform).Add<DynamicStick>();
            controls.shotButton = Button<ShotButton>("Shot", controls.transform);
            var camera = Obj("Camera", level.transform, 0, 20, 0);
            // The camera sits 20 units up, turned 90 degrees about x to look straight down at the
            // 100 by 100 ground whose top is at y 0.
            camera.transform.rotation = Quaternion.Euler(90, 0, 0);
            camera.Add<Camera>();
            Cube("Ground", level.transform, new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100));
            level.SetActive(true);
            return controls;
        }

        static GameObject Tank()
        {
            var tank = Obj("PlayerTank").Hidden();
            tank.Add<Rigidbody>();
            tank.Add<AudioSource>();
            var moving = tank.Add<MovingPlayer>();
            moving.maxSpeed = 300;
            moving.directorTform = Obj("Director", tank.transform).transform;
            var tower = Obj("Tower", tank.transform, 0, 1, 0).Add<TankTower>();
            tower.shotPoints = new[] { Obj("Muzzle", tower.transform, 0, 0, 1).Add<ShotPoint>() };
            // The fire power-up fact shows that the tower uses a changed copy while this prefab
            // keeps damage 1 and speed 10.
            tower.bulletPrefab = Host.Prefab("Bullet");
            tower.bulletPrefab.Add<Rigidbody>();
            var bullet = tower.bulletPrefab.Add<Bullet>();
            bullet.damage = 1;
            bullet.bulletSpeed = 10;
            var attacker = tank.Add<AttackerPlayer>();
            attacker.tankTower = tower;
            attacker.shotClip = Clip("shot");
            attacker.cooldownTime = 5;
            attacker.cooldownInc = 1;
            tank.Add<PlayerPowerUps>();
            tank.SetActive(true);
            return tank;
        }

        [Fact]
        public void PlayerTankDrivesAndTurnsWhereTheStickPoints()
        {
            var controls = Level(new PUController.PowerUps());
            var tank = Tank();
            Host.Run(0.1f);
            Assert.True(controls.joystick.gameObject.activeSelf);

            // Touch 0 goes down at 200,200, the stick is pressed, and the touch moves 30 pixels
            // right. After a second the tank has gone more than 1 along +x, stayed at z 0 and
            // turned to 90.
            Host.TouchDown(0, new Vector2(200, 200));
            Host.Frame();
            controls.joystick.SetPressed(true);
            Host.TouchMove(0, new Vector2(230, 200));
            Host.Run(1);

            Assert.True(tank.transform.position.x > 1, "x " + tank.transform.position.x);
            Assert.Equal(0, tank.transform.position.z, 3);
            Assert.Equal(90, tank.transform.eulerAngles.y, 1);
            // ErrorCount stays 0 when nothing logged an error during the run.
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void PlayerTankFiresHeavyBulletsAndOverheatsSoonerWithFirePowerUp()
        {
            var controls = Level(new PUController.PowerUps { PU_HeavyBullets = true, PU_Fire = true });
            var tank = Tank();
            var tower = tank.GetComponentInChildren<TankTower>();
            var prefab = tower.bulletPrefab;
            Host.Frame();

            var bullet = tower.bulletPrefab.GetComponent<Bullet>();
            Assert.False(tower.bulletPrefab.activeSelf);
            // Heavy bullets give the tower a hidden copy with damage 2, speed 8 and scale 2, while
            // the original prefab keeps 1 and 10. The fire power-up cuts cooldownTime from 5 to 2.
            Assert.Equal((2f, 8f, new Vector3(2, 2, 2)), (bullet.damage, bullet.bulletSpeed, bullet.transform.localScale));
            Assert.Equal((1f, 10f), (prefab.GetComponent<Bullet>().damage, prefab.GetComponent<Bullet>().bulletSpeed));
            Assert.Equal(2, tank.GetComponent<AttackerPlayer>().cooldownTime);

            var fired = new List<GameObject>();
            tank.GetComponent<AttackerPlayer>().OnShot += fired.Add;
            // Touch 1 held at 900,360 turns the turret to yaw 90. Four shots one frame apart fire
            // three, and the fourth fires nothing. After 3.5 s one more shot fires, and every
            // shell fired carries damage 2.
            Host.TouchDown(1, new Vector2(900, 360));
            for (int shot = 0; shot < 4; shot++)
            {
                Host.Frame();
                controls.Shot();
            }
            Assert.Equal(3, fired.Count);
            Assert.Equal(3, Regex.Matches(Printed, @"\[sound\] shot 1").Count);
            Assert.Equal(90, tower.transform.eulerAngles.y, 1);

            Host.Run(3.5f);
            controls.Shot();
            Assert.Equal(4, fired.Count);
            Assert.All(fired, b => Assert.True(b.activeSelf && b.GetComponent<Bullet>().damage == 2));
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void PlayerTankFiresOncePerShotDelay()
        {
            var controls = Level(new PUController.PowerUps());
            var tank = Tank();
            var attacker = tank.GetComponent<AttackerPlayer>();
            // With a 0.5 s shot delay, two shots in the same moment fire once. After a further 0.6
            // s the next shot fires again.
            attacker.shotDelay = 0.5f;
            var fired = new List<GameObject>();
            attacker.OnShot += fired.Add;
            Host.TouchDown(1, new Vector2(900, 360));
            Host.Run(0.6f);
            controls.Shot();
            controls.Shot();
            Assert.Single(fired);
            Host.Run(0.6f);
            controls.Shot();
            Assert.Equal(2, fired.Count);
        }
    }
}
