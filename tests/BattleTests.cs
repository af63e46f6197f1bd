/*
 * Drives the example game end to end through typed commands, from the main menu into level 1's
 * battle and out to the pause, lose and win menus, and checks both what the game prints and the
 * state of its objects. BattleTest supplies the shared path. Select walks the map to the tank
 * choice, and Fight adds the Fight click. Shield and Destroy make a win reachable, and Win chains
 * them against level 1's three enemies. Tests read the output through Run, Printed, Count and
 * Before. One fact starts the example as a separate process with its own preferences file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Example;
using RENLEZA;
using RENLEZA.Game;
using RENLEZA.Game.Attack;
using RENLEZA.Game.Attack.Targets;
using RENLEZA.Game.Destroy;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>Into a battle as a user gets there: level 1 on the map, a tank, Fight.</summary>
    public abstract class BattleTest : GameTest
    {
        /// <summary>Gold draws random numbers once a process, when first used: drawn before the world starts
        /// over, they leave every battle the same seeded randomness whatever ran before.</summary>
        protected BattleTest() : base(false)
        {
            RuntimeHelpers.RunClassConstructor(typeof(Gold).TypeHandle);
            // GameTest already reset the world once. This second reset follows the forced Gold
            // initialization. Because the base was given false, no game runs until Select calls
            // Game.Start.
            Host.Reset();
        }

        /// <summary>
        /// Name of the active Unity scene, which the first fact polls while level 1 loads.
        /// </summary>
        protected static string Scene
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        /// <summary>
        /// The player's tank under either of its two object names: the plain battle tank, or the
        /// power-up one picked by Fight("DevastatorItem"). The lose fact waits for this to turn
        /// null.
        /// </summary>
        protected static GameObject Tank
        {
            get { return Game.Find("PlayerBattleTank") ?? Game.Find("PlayerDevastator"); }
        }

        /// <summary>
        /// Starts the game and walks the menus as a user would: Play, the open level 1 on the map,
        /// then Next to the tank choice, with half-second waits between screens. Returns everything
        /// printed. Given a tank name, it also centers that item and appends that output.
        /// </summary>
        protected string Select(string tank = null)
        {
            Game.Start();
            var printed = Run("click PlayButton", "wait 0.5", "tap @Level1Open", "wait 0.5", "click NextButton", "wait 0.5");
            return tank == null ? printed : printed + Run("center " + tank);
        }

        /// <summary>
        /// Adds the Fight click and a 1.5 second wait, so the level is loaded before the caller
        /// acts.
        /// </summary>
        protected string Fight(string tank = null)
        {
            return Select(tank) + Run("click FightButton", "wait 1.5");
        }

        /// <summary>Enemy shells bounce off the player's tank, as off the reflection power-up, so a long battle can't be lost first.</summary>
        protected static void Shield()
        {
            Tank.GetComponent<Destroyable>().reflection = 1;
        }

        /// <summary>
        /// Fires at the named enemy every half second until Game.Find no longer finds it, up to 30
        /// shots, then asserts it is gone. The cap turns a target that never dies into a failed
        /// assert rather than an endless loop.
        /// </summary>
        protected void Destroy(string enemy)
        {
            for (int i = 0; i < 30 && Game.Find(enemy) != null; i++)
                Run("click ShotButton @" + enemy, "wait 0.5");
            Assert.Null(Game.Find(enemy));
        }

        /// <summary>
        /// Destroys level 1's three enemies, base first, with the player shielded. The last wait
        /// gives the game a second after the final kill.
        /// </summary>
        protected void Win()
        {
            Fight();
            Shield();
            foreach (var enemy in new[] { "EnemyBase", "EnemyTank2", "EnemyTank1" })
                Destroy(enemy);
            Run("wait 1");
        }

        /// <summary>
        /// Counts whole lines equal to line, ignoring trailing whitespace such as a carriage
        /// return. Three "sprite HealthIcon(Clone): heart" lines give 3, and a longer line that
        /// merely contains the text is not counted.
        /// </summary>
        protected static int Count(string text, string line)
        {
            return text.Split('\n').Count(l => l.TrimEnd() == line);
        }

        /// <summary>
        /// The second search starts at the first text's index and must land past it. If "[scene]
        /// Level1" sits at 10, "[sound] battle_theme" must be found beyond 10. The failure message
        /// carries the whole printout so the real order can be seen.
        /// </summary>
        protected static void Before(string printed, string first, string then)
        {
            int at = printed.IndexOf(first);
            Assert.True(at >= 0 && printed.IndexOf(then, at) > at, first + " then " + then + " in:\n" + printed);
        }
    }

    /// <summary>
    /// The base constructor starts a fresh world for each fact, so every fact walks its own way in
    /// from the menu.
    /// </summary>
    public class BattleTests : BattleTest
    {
        [Fact]
        public void FightLoadsLevel1BehindTheCurtainWithTheTankAtItsStartTheHudAndTheControls()
        {
            Select();
            Run("click FightButton");
            float curtain = -700;
            // Polls every 0.02 s, at most 100 times, while Level1 is not yet active, keeping the
            // left curtain's last x. The assert then demands that the curtain had closed to 0 just
            // before the scene changed. -700 is its open place, checked again after the load.
            for (int i = 0; i < 100 && Scene != "Level1"; i++)
            {
                curtain = Game.Find("CurtainLeft").transform.localPosition.x;
                Run("wait 0.02");
            }
            Assert.Equal(0, curtain, 1);
            // Before searches Printed rather than screen: the scene and theme lines were printed
            // during the polling loop, before this Run began.
            var screen = Run("wait 1.5", "look");
            Before(Printed, "[scene] Level1", "[sound] battle_theme");
            Assert.Equal(-700, Game.Find("CurtainLeft").transform.localPosition.x, 1);
            // The tank spawns exactly at StartPoint1, which the look line prints as (0.0, 0.0,
            // -6.0).
            Assert.Equal(Game.Find("StartPoint1").transform.position, Tank.transform.position);
            Assert.Contains("object PlayerBattleTank(Clone) at (0.0, 0.0, -6.0) hp 3/3", screen);
            Assert.Equal(3, Count(screen, "sprite HealthIcon(Clone): heart"));
            Assert.Contains("label LevelLabel: Level 1", screen);
            Assert.Contains("label RewardLabel: 0", screen);
            Assert.Contains("sprite Stick: stick", screen);
            Assert.Contains("sprite ShotButton: button", screen);
        }

        [Fact]
        public void TheStickTurnsAndDrivesTheTankWithTheCameraBehindAndReleaseStopsIt()
        {
            Fight();
            var tank = Tank.transform;
            var camera = Game.Find("LevelCamera").transform;
            // The drag to 740,360 lies 100 pixels right of 640,360, the point DriveOver offsets
            // its drags from. It turns the tank to a heading of 90 and drives it along +x, while z
            // stays at -6.
            Run("press Stick", "drag 740 360", "wait 1");
            Assert.Equal(90, tank.eulerAngles.y, 1);
            Assert.InRange(tank.position.x, 1.5f, 2.5f);
            Assert.Equal(-6, tank.position.z, 1);
            // The camera should sit about 8 units back along the tank's forward. Only the ground
            // plane is compared, so the camera's height does not count.
            var behind = tank.position - tank.forward * 8;
            Assert.InRange(Vector2.Distance(new Vector2(camera.position.x, camera.position.z), new Vector2(behind.x, behind.z)), 0, 1);
            // After release and 1.5 s to come to rest, a further half second may move the tank at
            // most 0.1 along x.
            Run("release", "wait 1.5");
            float x = tank.position.x;
            Run("wait 0.5");
            Assert.InRange(tank.position.x - x, 0, 0.1f);
        }

        [Fact]
        public void TheShotButtonTurnsTheTurretAndFiresThereWithSoundAndRecoilUntilQuickShotsOverheatIt()
        {
            Fight();
            var tower = Tank.GetComponentInChildren<TankTower>().transform;
            // The turret's local position before firing, against which recoil is measured.
            var rest = tower.localPosition;
            var shells = new List<GameObject>();
            // OnShot hands over each shell as it is fired, so the list's count is the number of
            // shots.
            Tank.GetComponent<NetAttackerPlayer>().OnShot += shells.Add;
            var aim = Game.Find("EnemyTank2").transform.position - tower.position;
            var printed = Run("click ShotButton @EnemyTank2", "wait 0.06");
            Assert.Contains("[sound] shot", printed);
            // Atan2(x, z) in degrees is the yaw Unity uses, 0 along +z and 90 along +x. The turret
            // must point within 2 degrees of the bearing to EnemyTank2.
            Assert.InRange(Mathf.DeltaAngle(Mathf.Atan2(aim.x, aim.z) * Mathf.Rad2Deg, tower.eulerAngles.y), -2, 2);
            var flight = shells.Single().GetComponent<Rigidbody>().velocity;
            Assert.InRange(Vector3.Angle(flight, new Vector3(aim.x, 0, aim.z)), 0, 2);
            // Recoil means the turret has moved back, against its forward, by more than 0.05
            // within 0.06 s. By 0.5 s it must be back within 0.05 of its rest.
            Assert.True(Vector3.Dot(tower.localPosition - rest, tower.forward) < -0.05f);
            Run("wait 0.5");
            Assert.InRange((tower.localPosition - rest).magnitude, 0, 0.05f);

            // Six clicks 0.2 s apart overheat the turret, so between 2 and 6 shells leave and some
            // clicks fire nothing. After 1.5 s of cooling, one more click must fire exactly one.
            for (int i = 0; i < 6; i++)
                Run("click ShotButton 640 500", "wait 0.2");
            Assert.InRange(shells.Count, 2, 6);
            int fired = shells.Count;
            Run("wait 1.5", "click ShotButton 640 500");
            Assert.Equal(fired + 1, shells.Count);
        }

        [Fact]
        public void PauseStopsTimeAndTakesTheControlsAwayAndResumeBringsThemBack()
        {
            Fight();
            var screen = Run("click PauseButton", "wait 0.2", "look");
            Assert.Contains("node PauseMenu", screen);
            // With timeScale 0 the enemy must stand exactly still through a second of waiting.
            Assert.Equal(0, Time.timeScale);
            Assert.DoesNotContain("sprite Stick", screen);
            Assert.DoesNotContain("sprite ShotButton", screen);
            var enemy = Game.Find("EnemyTank1").transform.position;
            Run("wait 1");
            Assert.Equal(enemy, Game.Find("EnemyTank1").transform.position);

            screen = Run("click ResumeButton", "wait 0.2", "look");
            Assert.Contains("node GameGUI", screen);
            Assert.Equal(1, Time.timeScale);
            Assert.Contains("sprite Stick: stick", screen);
            Assert.Contains("sprite ShotButton: button", screen);
        }

        [Fact]
        public void FromPauseTheMenuLoadsWithItsMusicAndTimeRunning()
        {
            Fight();
            // Leaving from the pause menu must also put timeScale back to 1, so the pause does not
            // carry into the menu.
            var printed = Run("click PauseButton", "wait 0.2", "click PauseMenuButton", "wait 1", "look");
            Before(printed, "[scene] Menu", "[sound] menu_theme");
            Assert.Contains("node main", printed);
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void EnemiesRoamAndShootThePlayerInSightEachHitCostsAnIconAndVibratesUntilTheLoseMenuWhoseRestartReloads()
        {
            Fight();
            var player = Tank.GetComponent<Destroyable>();
            // Waits in 0.1 s steps, up to 20 s, for the first hit that takes the player from 3 hp
            // to 2.
            for (int i = 0; i < 200 && player.HpCurrent == 3; i++)
                Run("wait 0.1");
            var screen = Run("wait 0.3", "look");
            Assert.Contains("[sound] enemy_shot", Printed);
            // At least one of EnemyTank2 and EnemyBase must have the player's Target as its AI
            // target.
            Assert.Contains(Tank.GetComponent<Target>(), new[] { "EnemyTank2", "EnemyBase" }.Select(e => Game.Find(e).GetComponent<AttackerAI>().target));
            // Roaming is shown by both enemy tanks having left these two positions.
            Assert.NotEqual(new Vector3(-5, 0, 5), Game.Find("EnemyTank1").transform.position);
            Assert.NotEqual(new Vector3(5, 0, 5), Game.Find("EnemyTank2").transform.position);
            Assert.Contains("hp 2/3", screen);
            Assert.Equal(2, Count(screen, "sprite HealthIcon(Clone): heart"));
            // One "[vibrate] 100" line per hit: one after the first hit, three once all three hp
            // are lost.
            Assert.Equal(1, Count(Printed, "[vibrate] 100"));

            // Waits up to 30 s for the tank to be destroyed.
            for (int i = 0; i < 300 && Tank != null; i++)
                Run("wait 0.1");
            screen = Run("wait 0.5", "look");
            Assert.Contains("node LoseMenu", screen);
            Assert.Equal(3, Count(Printed, "[vibrate] 100"));
            Assert.Contains("[sound] explosion", Printed);

            // Restart reloads Level1 with a fresh tank at full hp and the GUI back.
            screen = Run("click RestartButton", "wait 2", "look");
            Assert.Contains("[scene] Level1", screen);
            Assert.Contains("node GameGUI", screen);
            Assert.Contains("object PlayerBattleTank(Clone) at (0.0, 0.0, -6.0) hp 3/3", screen);
        }

        [Fact]
        public void ShotEnemiesLoseHpThenExplodeAndDropGoldAndHealthThatThePlayerDrivesOver()
        {
            Fight();
            Shield();
            // The shield keeps the player alive for the rest of the fact. One hit takes the base
            // from 4 hp to 3.
            Assert.Contains("object EnemyBase at (0.0, 0.0, 8.0) hp 3/4", Run("click ShotButton @EnemyBase", "wait 1.3", "look"));
            Destroy("EnemyTank2");
            Destroy("EnemyBase");
            var screen = Run("wait 1", "look");
            // Two explosions, one per destroyed enemy. The reward has gone from 0 to 40, and both
            // a gold drop and a health drop lie on the ground.
            Assert.Equal(2, Count(Printed, "[sound] explosion 1"));
            Assert.Contains("label RewardLabel: 40", screen);
            Assert.Contains("shown GoldDropModel", screen);
            Assert.Contains("shown HealthDropModel", screen);

            DriveOver("GoldDrop");
            // Picking up the gold adds 5, from 40 to 45. The health drop then raises both current
            // and maximum hp, from 3/3 to 4/4, with a fourth heart.
            Assert.Contains("label RewardLabel: 45", Run("wait 0.5", "look"));
            DriveOver("HealthDrop");
            screen = Run("wait 0.5", "look");
            Assert.Matches(@"object PlayerBattleTank\(Clone\) at .* hp 4/4", screen);
            Assert.Equal(4, Count(screen, "sprite HealthIcon(Clone): heart"));
        }

        /// <summary>
        /// Holds the stick and, every 0.1 s for up to 100 steps, drags 50 pixels from 640,360
        /// toward the drop, with ground x mapped to screen x and ground z to screen y. For an
        /// offset of (30, 0, 40), normalizing and scaling by 50 gives "drag 670 400". The format
        /// writes whole numbers without culture. Unity's == makes the drop null once it is
        /// destroyed, which ends the loop.
        /// </summary>
        void DriveOver(string name)
        {
            var drop = Game.Find(name);
            Run("press Stick");
            for (int i = 0; i < 100 && drop != null; i++)
            {
                var to = drop.transform.position - Tank.transform.position;
                to = new Vector3(to.x, 0, to.z).normalized * 50;
                Run(FormattableString.Invariant($"drag {640 + to.x:0} {360 + to.z:0}"), "wait 0.1");
            }
            Run("release");
            Assert.True(drop == null, name + " still lies there");
        }

        [Fact]
        public void WinningShowsEachEarnedStarAndTheRewardWhichDoublesByButtonOrVideoGoesToTheGoldAndTheMapShowsTheStars()
        {
            // The saved level 1 stars and the gold balance are read first, since both may carry
            // over from earlier facts in the process.
            int saved = LevelStats.GetLevelStats(1, 1, LevelStats.LevelType.Campaign), gold = Gold.gold;
            Win();
            var screen = Run("wait 3", "look");
            Assert.Contains("node WinMenu", screen);
            int accuracy = int.Parse(Regex.Match(screen, @"label AccuracyValue: (\d+)").Groups[1].Value);
            // The accuracy star depends on the measured hit rate, so it is checked both ways
            // around 75. Health and kills are fixed by the shielded win.
            Assert.Equal(accuracy >= 75, screen.Contains("sprite AccuracyStar: star"));
            Assert.Contains("label HealthValue: 100", screen);
            Assert.Contains("sprite HealthStar: star", screen);
            Assert.Contains("label KillsValue: 3", screen);
            Assert.Contains("sprite KillsStar: star", screen);
            Assert.Contains("label FinalReward: 50", screen);
            // Counts every earned star line, whichever stat it belongs to.
            int stars = Regex.Matches(screen, @"sprite \w+Star: star").Count;

            // Doubling takes the reward from 50 to 100, and the video doubles it again to 200, the
            // amount added to the gold.
            Assert.Contains("label FinalReward: 100", Run("click DoubleButton", "wait 0.1", "look"));
            screen = Run("click VideoButton", "wait 0.5", "look");
            Assert.Contains("[ad] video", screen);
            Assert.Contains("label FinalReward: 200", screen);

            screen = Run("click WinMenuButton", "wait 2", "look");
            Before(screen, "[scene] Menu", "[sound] menu_theme");
            Assert.Contains("label GoldLabel: " + (gold + 200), screen);
            screen = Run("click PlayButton", "wait 0.5", "look");
            // The map shows the better of the saved and the newly earned stars. With 3 saved and 2
            // earned, it still shows 3.
            Assert.Equal(Math.Max(saved, stars), Regex.Matches(screen, @"sprite Level1Star\d: star").Count);
            Assert.Contains("shown Level2Open", screen);
        }

        [Fact]
        public void NextLevelLoadsLevel2()
        {
            Win();
            var screen = Run("click NextLevelButton", "wait 3", "look");
            Assert.Contains("[scene] Level2", screen);
            Assert.Contains("label LevelLabel: Level 2", screen);
        }

        /// <summary>Run as a program of its own: level 2's stars stay out of later tests. The last level offers no next level.</summary>
        [Fact]
        public void InLevel2DestroyingTheBaseWinsWithEnemyTanksStillAbout()
        {
            // The child process reads its preferences from this file, written before launch so the
            // map starts from this saved state.
            File.WriteAllText(prefs, "i\t1_1_1\t1\n");
            // Six shots at the base, 0.6 s apart, flattened into one list of twelve commands.
            var shots = Enumerable.Repeat(new[] { "click ShotButton @EnemyBase", "wait 0.6" }, 6).SelectMany(c => c);
            var screen = ExampleProcess.Run(prefs, new[] { "click PlayButton", "wait 0.5", "tap @Level2Open", "wait 0.5", "click NextButton", "wait 0.5", "click FightButton", "wait 3" }
                .Concat(shots).Concat(new[] { "wait 2", "look" }).ToArray());
            Assert.Contains("scene Level2", screen);
            Assert.Contains("node WinMenu", screen);
            // The trailing space keeps the check from matching a longer object name that begins
            // the same way.
            Assert.DoesNotContain("object EnemyBase ", screen);
            Assert.Contains("object EnemyTank1 ", screen);
            Assert.DoesNotContain("NextLevelButton", screen);
        }

        [Fact]
        public void ThePowerUpTankSpawnsWithMoreHpAndFiresBigShellsThatBounceOffAWallAndSplit()
        {
            // Centering DevastatorItem before Fight picks the power-up tank, which spawns with 6
            // hp and six hearts.
            var screen = Fight("DevastatorItem") + Run("look");
            Assert.Contains("object PlayerDevastator(Clone) at (0.0, 0.0, -6.0) hp 6/6", screen);
            Assert.Equal(6, Count(screen, "sprite HealthIcon(Clone): heart"));
            var hits = new List<Bullet.CollisionResult>();
            GameObject shell = null;
            // Hooks each shell's hits as it is fired, and keeps the last shell for the scale
            // check.
            Tank.GetComponent<NetAttackerPlayer>().OnShot += b =>
            {
                shell = b;
                b.GetComponent<Bullet>().OnHit += hits.Add;
            };
            Run("click ShotButton 900 500");
            Assert.Equal(Vector3.one * 3, shell.transform.localScale);
            int clusters = 0;
            // Polls every 0.02 s, up to 150 times, for Cluster(Clone) roots. The first recorded
            // hit must be a bounce off something undestroyable, and the split must give four
            // clusters.
            for (int i = 0; i < 150 && clusters == 0; i++)
            {
                Run("wait 0.02");
                clusters = Host.Roots().Count(r => r.name == "Cluster(Clone)");
            }
            Assert.Equal(Bullet.CollisionResult.BounceUndestroyable, hits.First());
            Assert.Equal(4, clusters);
        }

        [Fact]
        public void SavedPowerUpsAreAppliedInTheNextBattleAndUsedUp()
        {
            PlayerPrefs.SetInt("PU_Speed", 1);
            PlayerPrefs.SetInt("PU_Reflection", 1);
            Fight();
            var stats = TankDataManager.instance.GetTankData(TankType.BattleTank).currentStats;
            // The saved speed power-up sets max speed to the tank's speed stat times 100 times
            // 1.3. Reflection becomes 0.5, and both keys are set back to 0 once applied.
            Assert.Equal(stats.speed * 100 * 1.3f, Tank.GetComponent<RENLEZA.Game.Move.Moving>().maxSpeed, 3);
            Assert.Equal(0.5f, Tank.GetComponent<Destroyable>().reflection);
            Assert.Equal(0, PlayerPrefs.GetInt("PU_Speed"));
            Assert.Equal(0, PlayerPrefs.GetInt("PU_Reflection"));
        }
    }
}
