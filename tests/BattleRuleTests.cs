/*
 * Exercises battle rules through the Example harness. Most tests either start a full fight with
 * Fight() and drive it with Run input scripts, or build bare objects with Obj, Cube and Crate and
 * step time with Host.Frame and Host.Run. Results are checked through subscribed events (OnShot,
 * OnHit, OnDamaged, OnFragsChanged and others), component fields, printed output and PlayerPrefs.
 * The helpers Tower, Crate and Fire build pieces several tests share. Fire hands back a hit list
 * that fills only as frames run, so it is read after stepping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using RENLEZA;
using RENLEZA.Game;
using RENLEZA.Game.Attack;
using RENLEZA.Game.Attack.Targets;
using RENLEZA.Game.Destroy;
using RENLEZA.Game.Move;
using RENLEZA.Game.Move.Patterns;
using UnityEngine;
using Xunit;
using static Example.Build;

namespace Tests
{
    public class BattleRuleTests : BattleTest
    {
        [Fact]
        public void QuickShotsLockTheGunPastItsHeatLimitAndItStaysLockedUntilTheHeatIsGone()
        {
            Fight();
            int shots = 0;
            // Counting OnShot events, rather than shells on screen, makes each click's entry true
            // exactly when the gun accepted that shot.
            Tank.GetComponent<NetAttackerPlayer>().OnShot += b => shots++;
            var fired = new List<bool>();
            // Each value is the wait after one click. The long 0.6 and 0.5 rests let the heat
            // drain between the locked clicks, and the final 0 follows the longest cooldown.
            foreach (var rest in new[] { "0.2", "0.2", "0.2", "0.2", "0.6", "0.5", "0" })
            {
                int before = shots;
                Run("click ShotButton 640 500", "wait " + rest);
                fired.Add(shots > before);
            }
            // 0.5 heat a shot, limit 1.2: the 4th passes it; the 5th comes with the heat back under it, the 6th with some left
            Assert.Equal(new[] { true, true, true, true, false, false, true }, fired);
        }

        /// <summary>
        /// Builds a tower on its own fresh Tank parent, raised 0.8, with two shot points at x =
        /// -0.3 and 0.3 and 0.9 forward. shotsDelay is the only thing the two towers in the next
        /// test differ by.
        /// </summary>
        static TankTower Tower(float shotsDelay)
        {
            var tower = Obj("Tower", Obj("Tank").transform, 0, 0.8f, 0).Add<TankTower>();
            tower.bulletPrefab = Host.Prefab("Shell");
            tower.shotsDelay = shotsDelay;
            tower.shotPoints = new[] { -0.3f, 0.3f }.Select(x => Obj("ShotPoint", tower.transform, x, 0, 0.9f).Add<ShotPoint>()).ToArray();
            return tower;
        }

        [Fact]
        public void ADelayedTowerFiresItsPointsOneAfterAnotherAndAPlainOneAllAtOnce()
        {
            Obj("DynamicSettings").Add<DynamicSettings>();
            var delayed = Tower(0.1f);
            var plain = Tower(0);
            Host.Frame();
            var shots = new List<(float x, float time)>();
            delayed.OnShot += b => shots.Add((b.transform.position.x, Time.time));
            plain.OnShot += b => shots.Add((b.transform.position.x, Time.time));

            // A zero-delay tower fires both points inside this call, left point first. Rounding to
            // two decimals absorbs float error in the positions.
            plain.Shot(new Vector3(0, 0, 10));
            Assert.Equal(new[] { -0.3f, 0.3f }, shots.Select(s => (float)Math.Round(s.x, 2)));
            shots.Clear();
            // With a 0.1 delay nothing fires synchronously. Both points fire within the next 0.5
            // s, and the second comes at least 0.1 s after the first.
            delayed.Shot(new Vector3(0, 0, 10));
            Assert.Empty(shots);
            Host.Run(0.5f);
            Assert.Equal(new[] { -0.3f, 0.3f }, shots.Select(s => (float)Math.Round(s.x, 2)));
            Assert.True(shots[1].time - shots[0].time >= 0.1f);
        }

        [Fact]
        public void APlayerTankTakesHpAndSpeedFromItsStatsAndEachFireRatePointCutsItsHeatDownToAFloor()
        {
            Game.Start();
            // The heavy tank's defaults give 5 hp, a max speed of 200 and a heat gain of 0.55 per
            // shot.
            var data = TankDataManager.instance.GetTankData(TankType.HeavyTank);
            var tank = (GameObject)UnityEngine.Object.Instantiate(data.tankPrefabTeam1);
            Assert.Equal(5, tank.GetComponent<Destroyable>().HpMax);
            Assert.Equal(5, tank.GetComponent<Destroyable>().HpCurrent);
            Assert.Equal(200, tank.GetComponent<Moving>().maxSpeed);
            Assert.Equal(0.55f, tank.GetComponent<NetAttackerPlayer>().cooldownInc, 3);
            // A new instance is created after each stat change, so the value checked is the one
            // applied when that tank was made. fireRate 10 gives 0.3 and fireRate -2 gives 0.6.
            data.currentStats.fireRate = 10;
            Assert.Equal(0.3f, ((GameObject)UnityEngine.Object.Instantiate(data.tankPrefabTeam1)).GetComponent<NetAttackerPlayer>().cooldownInc, 3);
            data.currentStats.fireRate = -2;
            Assert.Equal(0.6f, ((GameObject)UnityEngine.Object.Instantiate(data.tankPrefabTeam1)).GetComponent<NetAttackerPlayer>().cooldownInc, 3);
        }

        [Fact]
        public void TheStickOffsetIsDoubledAndCappedIntoTheTanksHeadingAndSpeed()
        {
            Fight();
            foreach (var enemy in Host.Roots().SelectMany(r => r.GetComponents<AttackerAI>()))
                enemy.enabled = false; // no shells to knock the tank about
            // The Rigidbody velocity is read because it is the speed the stick produced, not a
            // position that collisions could shift.
            var body = Tank.GetComponent<Rigidbody>();
            // A small drag right turns the tank to heading 90 with x speed about 1.4.
            Run("press Stick", "drag 665 360", "wait 2");
            Assert.Equal(90, Tank.transform.eulerAngles.y, 1);
            Assert.InRange(body.velocity.x, 1.3f, 1.5f);
            // Dragging back past the start to the left turns the tank to 270, and the speed
            // magnitude roughly doubles to about 2.85.
            Run("drag 590 360", "wait 2");
            Assert.Equal(270, Tank.transform.eulerAngles.y, 1);
            Assert.InRange(body.velocity.x, -3, -2.7f);
            // An even longer drag leaves the speed in the same band, which shows the cap.
            Run("drag 540 360", "wait 1");
            Assert.InRange(body.velocity.x, -3, -2.7f);
        }

        [Fact]
        public void APatrollingTankStopsAtEachWaypointItReaches()
        {
            Fight();
            Shield();
            var patrol = Game.Find("EnemyTank2").GetComponent<MovingByPatterns>();
            var roam = Obj("RoamOnly").Add<MovementPatternOptions>();
            // A single option with Chance 1 forces the roam-area pattern, so every new waypoint
            // comes from PatrolArea.
            roam.Options = new[] { new MovementPatternOptions.PatternOption { Pattern = Game.Find("PatrolArea").GetComponent<MPRoamArea>(), Chance = 1 } };
            patrol.SetOptions(roam);
            // Asks for a waypoint at once so movement starts without waiting for the tank's own
            // timing.
            patrol.RequestChangeWaypoint();
            int stops = 0;
            // Only Moving to Waiting transitions count as stops. More than one in 400 frames shows
            // the tank stops repeatedly, not just once at the end of a path.
            for (int i = 0; i < 400; i++)
            {
                var was = patrol.CurrentState;
                Host.Frame();
                if (was == MovingByPatterns.State.Moving && patrol.CurrentState == MovingByPatterns.State.Waiting)
                    stops++;
            }
            Assert.True(stops > 1, stops + " stops");
        }

        [Fact]
        public void AnEnemySeesThePlayerOnlyWhenNoWallStandsBetween()
        {
            Fight();
            var provider = TargetManager.instance.GetProvider(Team.Team2);
            var enemy = Game.Find("EnemyTank1");
            // Both tanks share x = -4.5 and then x = -1.5, so the only difference between the two
            // checks is what lies between them along z.
            enemy.transform.position = new Vector3(-4.5f, 0, 4);
            Tank.transform.position = new Vector3(-4.5f, 0, -3);
            // The cast to Target selects the GetTarget overload. == null goes through the
            // UnityEngine.Object operator instead of Assert.Null.
            Assert.True(provider.GetTarget(enemy.GetComponent<AttackerAI>(), (Target)null) == null);
            enemy.transform.position = new Vector3(-1.5f, 0, 4);
            Tank.transform.position = new Vector3(-1.5f, 0, -3);
            Assert.Equal(Tank.GetComponent<Target>(), provider.GetTarget(enemy.GetComponent<AttackerAI>(), (Target)null));
        }

        /// <summary>
        /// A unit cube with a Destroyable, an explosion attached by Tanks.Explodes, and the given
        /// max hp.
        /// </summary>
        static Destroyable Crate(Vector3 at, float hp)
        {
            var crate = Cube("Crate", null, at, Vector3.one).Add<Destroyable>();
            Tanks.Explodes(crate, crate.transform);
            crate.SetMaxHP(hp);
            return crate;
        }

        static List<Bullet.CollisionResult> Fire(out Bullet bullet, int rebound = 0, int clusters = 0)
        {
            // The shell starts at height 0.5 with no rotation, level with the crates and walls the
            // tests place along the z axis.
            var shell = (GameObject)UnityEngine.Object.Instantiate(Tanks.Bullet(Target.T1BulletsLayer, 7), new Vector3(0, 0.5f, 0), Quaternion.identity);
            bullet = shell.GetComponent<Bullet>();
            // Owner 3 is an arbitrary id. The cluster test checks that it carries over to the
            // clusters.
            bullet.ownerID = 3;
            bullet.rebound = rebound;
            bullet.clusters = clusters;
            var hits = new List<Bullet.CollisionResult>();
            bullet.OnHit += hits.Add;
            return hits;
        }

        /// <summary>
        /// Reflection 0: the hit costs the 2 hp crate 1 point and the bullet is destroyed.
        /// Reflection 1: the bullet bounces, the crate keeps all 2 hp, and the bullet survives.
        /// </summary>
        [Theory]
        [InlineData(0, Bullet.CollisionResult.HitDestroyable, 1)]
        [InlineData(1, Bullet.CollisionResult.BounceDestroyable, 2)]
        public void ABulletDamagesWhatItHitsAndBlowsUpUnlessTheTargetReflectsIt(float reflection, Bullet.CollisionResult result, float hp)
        {
            var crate = Crate(new Vector3(0, 0.5f, 3), 2);
            crate.reflection = reflection;
            var hits = Fire(out var bullet);
            Host.Run(0.5f);
            Assert.Equal(new[] { result }, hits);
            Assert.Equal(hp, crate.HpCurrent);
            Assert.Equal(reflection == 0, bullet == null);
        }

        [Fact]
        public void AReboundingBulletBouncesOffAWallOnceThenBlowsUpIntoEvenlySpreadClustersThatKeepItsOwner()
        {
            // Walls 3 units north and south give the shell somewhere to bounce and then somewhere
            // to stop.
            Cube("North", null, new Vector3(0, 0.5f, 3), new Vector3(4, 1, 1));
            Cube("South", null, new Vector3(0, 0.5f, -3), new Vector3(4, 1, 1));
            var hits = Fire(out var bullet, 1, 3);
            var clusters = new List<Bullet>();
            // The loop ends on the first frame clusters exist, within 100 frames. Clones are
            // matched by the "(Clone)" suffix that Instantiate adds to names.
            for (int i = 0; i < 100 && clusters.Count == 0; i++)
            {
                Host.Frame();
                clusters = Host.Roots().Where(r => r.name == "Cluster(Clone)").Select(r => r.GetComponent<Bullet>()).ToList();
            }
            // With rebound 1 the first wall reflects the shell and the second makes it burst.
            // Three clusters then sit 120 degrees apart.
            Assert.Equal(new[] { Bullet.CollisionResult.BounceUndestroyable, Bullet.CollisionResult.HitUndestroyable }, hits);
            Assert.True(bullet == null);
            Assert.Equal(3, clusters.Count);
            Assert.All(clusters, c => Assert.Equal(3, c.ownerID));
            var angles = clusters.Select(c => c.transform.eulerAngles.y).OrderBy(y => y).ToList();
            Assert.Equal(120, angles[1] - angles[0], 1);
            Assert.Equal(120, angles[2] - angles[1], 1);
        }

        [Fact]
        public void DamageKillsOnceAtZeroWithAnExplosionAndLaterHitsAreIgnored()
        {
            var crate = Crate(Vector3.zero, 2);
            var events = new List<string>();
            crate.OnDamaged += a => events.Add("damaged by " + a);
            crate.OnDead += a => events.Add("dead by " + a);
            // Hp goes 2 → 1 after attacker 4, then 1 → -0.5 after attacker 5, which kills. The hit
            // from attacker 6 raises no event and leaves hp at -0.5.
            crate.TakeDamage(1, 4);
            crate.TakeDamage(1.5f, 5);
            crate.TakeDamage(1, 6);
            Host.Frame();
            Assert.Equal(new[] { "damaged by 4", "damaged by 5", "dead by 5" }, events);
            Assert.Equal(-0.5f, crate.HpCurrent);
            // == null uses the UnityEngine.Object operator, which reports a destroyed object as
            // null. The explosion, though, was detached and activated, so it outlives the crate.
            Assert.True(crate == null);
            Assert.True(crate.explosion.gameObject.activeSelf && crate.explosion.parent == null);
            Assert.Equal(1, Count(Printed, "[sound] explosion 1"));
        }

        [Fact]
        public void HealingStopsAtTheMaxAndTheBoostRaisesTheMaxOnlyAsFarAsNeeded()
        {
            var crate = Crate(Vector3.zero, 4);
            // Hp 4 → 2, then healing 5 stops at the max of 4, and healing -3 changes nothing.
            crate.TakeDamage(2, 0);
            crate.TakeHealing(5);
            crate.TakeHealing(-3);
            Assert.Equal((4f, 4f), (crate.HpCurrent, crate.HpMax));
            // Hp 3 plus 2 is 5, so the boost raises the max from 4 to just 5.
            crate.TakeDamage(1, 0);
            crate.TakeHealingAndBoostMaxHp(2);
            Assert.Equal((5f, 5f), (crate.HpCurrent, crate.HpMax));
            // Hp 2 plus 2 is 4, which fits under the max of 5, so the max stays put.
            crate.TakeDamage(3, 0);
            crate.TakeHealingAndBoostMaxHp(2);
            Assert.Equal((4f, 5f), (crate.HpCurrent, crate.HpMax));
            // A negative boost and a zero max leave both values as they were. One error is logged
            // over the whole test.
            crate.TakeHealingAndBoostMaxHp(-1);
            crate.SetMaxHP(0);
            Assert.Equal((4f, 5f), (crate.HpCurrent, crate.HpMax));
            Assert.Equal(1, Host.ErrorCount);
        }

        [Fact]
        public void KillsAreCreditedToTheVictimsOppositeTeamByTankAndBaseAndOtherTypesAddNothing()
        {
            var manager = Obj("TargetManager").Add<TargetManager>();
            // Providers for both teams are registered so RegisterDead can credit either side.
            manager.targetProviders = new[] { Team.Team1, Team.Team2 }.Select(t =>
            {
                var provider = Obj("Targets").Add<TargetProvider>();
                provider.team = t;
                return provider;
            }).ToArray();
            // The stats object starts inactive so its team is set before it activates.
            var go = Obj("Team1Stats").Hidden();
            var stats = go.Add<TeamStats>();
            stats.team = Team.Team1;
            go.SetActive(true);
            int changes = 0;
            stats.OnFragsChanged += () => changes++;
            // Two Team2 victims of the counted types add one tank frag and one base frag. The
            // Factory kill and the Team1 tank kill leave the total at 2. Four kills raise three
            // change events.
            foreach (var (team, type) in new[] { (Team.Team2, TargetType.Tank), (Team.Team2, TargetType.Base), (Team.Team2, TargetType.Factory), (Team.Team1, TargetType.Tank) })
            {
                var target = Obj("Target").Add<Target>();
                target.team = team;
                target.Type = type;
                manager.RegisterDead(target, 0);
            }
            Assert.Equal((1, 1, 2), (stats.tankFrags, stats.baseFrags, stats.FragsOfType(TargetType.AnyTargetType)));
            Assert.Equal(3, changes);
        }

        [Fact]
        public void ALostBattleEarnsTheHealthStarAloneAndSavedStarsOnlyEverRise()
        {
            // The stored value is read first, because saved stars persist between tests and may
            // already be above 1.
            int saved = LevelStats.GetLevelStats(1, 1, LevelStats.LevelType.Campaign);
            Fight();
            Shield();
            // Destroying the enemy base supplies the single kill. Shield keeps the player at full
            // health, which earns the health star.
            Destroy("EnemyBase");
            GameEvents.instance.LaunchGameOver(Team.Team2);
            Assert.Contains("node LoseMenu", Run("wait 0.5", "look"));
            var stats = PlayerStats.Instance;
            Assert.Equal((1, false), (stats.KillsStatistic.Value, stats.KillsStatistic.Star));
            Assert.False(stats.AccuracyStatistic.Star);
            Assert.Equal((100, true), (stats.HealthStatistic.Value, stats.HealthStatistic.Star));
            Assert.Equal(Math.Max(saved, 1), LevelStats.GetLevelStats(1, 1, LevelStats.LevelType.Campaign));

            // Level 40 is set to two above whatever is stored, then one lower. The lower value is
            // ignored, and the best stays in PlayerPrefs.
            int best = LevelStats.GetLevelStats(1, 40, LevelStats.LevelType.Campaign) + 2;
            LevelStats.SetLevelStats(1, 40, LevelStats.LevelType.Campaign, best);
            LevelStats.SetLevelStats(1, 40, LevelStats.LevelType.Campaign, best - 1);
            Assert.Equal(best, LevelStats.GetLevelStats(1, 40, LevelStats.LevelType.Campaign));
            Assert.Equal(best, PlayerPrefs.GetInt("1_1_40"));
        }

        [Fact]
        public void EachDropComesByItsChanceWithItsVariantsValueNearTheDeadEnemy()
        {
            var gold = Host.Prefab("Gold");
            gold.Add<DropController>();
            var rare = Host.Prefab("Rare");
            rare.Add<DropController>();
            for (int i = 0; i < 20; i++)
            {
                var enemy = Crate(new Vector3(i, 0, 0), 1);
                // Chance 100 makes gold drop from every crate. A chance of 0 still allows at most
                // one rare drop across all 20 crates.
                enemy.gameObject.Add<DropReward>().DropVariants = new[]
                {
                    new DropReward.DropVariant { Drop = gold, Value = 7, Chance = 100 },
                    new DropReward.DropVariant { Drop = rare, Value = 1, Chance = 0 },
                };
                enemy.TakeDamage(1, 0);
                var drop = Host.Roots().Last(r => r.name == "Gold(Clone)").transform.position;
                // Each gold drop lands within 1.5 of its crate on the ground plane, at height 0.5,
                // carrying the variant's value of 7.
                Assert.InRange(Vector2.Distance(new Vector2(drop.x, drop.z), new Vector2(i, 0)), 0, 1.5f);
                Assert.Equal(0.5f, drop.y);
            }
            var drops = Host.Roots().Where(r => r.name == "Gold(Clone)").ToList();
            Assert.Equal(20, drops.Count);
            Assert.All(drops, d => Assert.Equal(7, d.GetComponent<DropController>().value));
            Assert.InRange(Host.Roots().Count(r => r.name == "Rare(Clone)"), 0, 1);
        }

        [Fact]
        public void TheRewardAddsDoublesDividesDownAndZeroesAndGrowsOnlyByThePlayersKills()
        {
            Fight();
            var reward = GoldReward.instance;
            var shown = new List<int>();
            reward.OnGoldRewardUpdated += shown.Add;
            // The total goes 7 → 14, then 14 / 4 = 3 by integer division. Dividing by 0 throws and
            // reports nothing, and zeroing reports 0.
            reward.AddReward(7);
            reward.DoubleReward();
            reward.DevideReward(4);
            Assert.Throws<DivideByZeroException>(() => reward.DevideReward(0));
            reward.ZeroReward();
            Assert.Equal(new[] { 7, 14, 3, 0 }, shown);

            // The base is damaged by an attacker that is not the player, so only the player's kill
            // of EnemyTank2 moves the total, from 0 to 10.
            Game.Find("EnemyBase").GetComponent<Destroyable>().TakeDamage(4, -1);
            Game.Find("EnemyTank2").GetComponent<Destroyable>().TakeDamage(2, BattleID.playerID);
            Assert.Equal(10, reward.totalGoldReward);
        }

        [Fact]
        public void SavedPowerUpsApplyInALevelLoadedBeforeAnyTankIsChosen()
        {
            Game.Start();
            // The speed power-up is saved before the level loads and before any tank is picked.
            // The spawned BattleTank still gets speed × 100 × 1.3.
            PlayerPrefs.SetInt("PU_Speed", 1);
            LevelLoadingController.NextSingleLevel = 1;
            LevelLoadingController.instance.StartGame();
            Run("wait 1.5");
            var stats = TankDataManager.instance.GetTankData(TankType.BattleTank).currentStats;
            Assert.Equal(stats.speed * 100 * 1.3f, Tank.GetComponent<Moving>().maxSpeed, 3);
        }

        [Fact]
        public void PowerUpsTravelAsEightBytesInFixedOrderAndOnlyAOneReadsAsOn()
        {
            // The bytes follow the order bouncy, sniper, heavy, cluster, health, speed, fire,
            // reflection, with 1 for on and 0 for off.
            var powerUps = new PUController.PowerUps { PU_BouncyBullets = true, PU_ClusterBullets = true, PU_Health = true, PU_Reflection = true };
            Assert.Equal(new byte[] { 1, 0, 0, 1, 1, 0, 0, 1 }, powerUps.serialize());
            var read = new PUController.PowerUps();
            // Only a byte equal to 1 reads as on. Both 2 and 255 read as off.
            read.deserialize(new byte[] { 0, 1, 2, 0, 0, 1, 1, 255 });
            Assert.Equal(new bool[] { false, true, false, false, false, true, true, false },
                new[] { read.PU_BouncyBullets, read.PU_SniperBullets, read.PU_HeavyBullets, read.PU_ClusterBullets, read.PU_Health, read.PU_Speed, read.PU_Fire, read.PU_Reflection });
        }
    }
}
