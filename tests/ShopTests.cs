/*
 * Drives the shop through commands and checks the shown tank, its stat bars, upgrades against
 * gold, locked tanks, the store button and saved upgrades. ShopTests calls the base constructor
 * without arguments, while ShopRuleTests passes false and builds tanks by hand before waking them.
 * Bar reads a named progress bar's value, and Battle fetches the BattleTank data that the upgrade
 * checks change.
 */
using System.IO;
using System.Linq;
using Example;
using RENLEZA;
using RENLEZA.UI;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ShopTests : GameTest
    {
        const string Enter = "click ShopButton";

        static float Bar(string name)
        {
            return Game.Find(name).GetComponent<UIProgressBar>().value;
        }

        static TankData Battle
        {
            get { return TankDataManager.instance.GetTankData(TankType.BattleTank); }
        }

        [Fact]
        public void EnteringSpawnsTheCentredTankAndShowsItsStatsStarsAndGold()
        {
            var screen = Run(Enter, "wait 1", "look");
            Assert.Contains("node battleTank", screen);
            Assert.Contains("shown BattleTankShopBody", screen);
            Assert.Contains("label TankName: Battle Tank", screen);
            Assert.Contains("label UpgradePrice: 50", screen);
            Assert.Contains("sprite Star1: star", screen);
            Assert.DoesNotContain("Star2", screen);
            Assert.Contains("label GoldLabel: " + Gold.gold, screen);
            Assert.Equal(0.3, Bar("HpBar"), 3);
            Assert.Equal(0.2, Bar("FireRateBar"), 3);
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void BarsLeftUnassignedAreSkippedAndTheOthersStillMove()
        {
            Run(Enter, "wait 1");
            var stats = Game.Find("StatsPanel").GetComponent<UITankStats>();
            // With the speed bar cleared, centring another tank must still move the hp bar and log
            // no error.
            stats.speed = null;
            Run("center HeavyTankItem", "wait 1");
            var heavy = TankDataManager.instance.GetTankData(TankType.HeavyTank).currentStats;
            // The hp bar is the tank's health scaled by 0.1, so a health of 5 would show 0.5.
            Assert.Equal(heavy.health * 0.1, stats.hp.value, 3);
            Assert.Equal(0, Host.ErrorCount);
        }

        [Fact]
        public void CentringALockedTankSpawnsItOpensItsNodeAndShowsItsRequiredLevel()
        {
            Run(Enter, "wait 1");
            var locked = TankDataManager.instance.tanksData.First(t => t.level == 0);
            var name = locked.tankType.ToString();
            var screen = Run("center " + name + "Item", "wait 1", "look");
            // The node name is the tank type with its first letter lowered, as HeavyTank gives
            // heavyTank.
            Assert.Contains("node " + char.ToLowerInvariant(name[0]) + name.Substring(1), screen);
            Assert.Contains("shown " + name + "ShopBody", screen);
            Assert.DoesNotContain("shown BattleTankShopBody", screen);
            Assert.Contains("label TankName: " + locked.tankName, screen);
            Assert.Contains("label RequiredLevel: " + locked.reqLevel, screen);
            Assert.DoesNotContain("UpgradeButton", screen);
        }

        [Fact]
        public void UpgradingWithEnoughGoldSpendsThePriceAndRaisesTheLevel()
        {
            // Tops gold up so it covers the 50 price.
            if (Gold.gold < 50)
                Gold.Make(50);
            Run(Enter, "wait 1");
            int gold = Gold.gold;
            var screen = Run("click UpgradeButton", "wait 1", "look");
            // The upgrade from level 1 to 2 costs 50, and the next price shown is 100.
            Assert.Equal(gold - 50, Gold.gold);
            Assert.Equal(2, Battle.level);
            Assert.Contains("label GoldLabel: " + Gold.gold, screen);
            Assert.Contains("sprite Star2: star", screen);
            Assert.Contains("sprite BattleTankStar2: star", screen);
            Assert.Contains("label UpgradePrice: 100", screen);
            Assert.Equal(0.4, Bar("HpBar"), 3);
            Assert.Equal(0.3, Bar("FireRateBar"), 3);
        }

        [Fact]
        public void UpgradingWithTooLittleGoldChangesNothing()
        {
            // Leaves 10 gold, which is below the 50 price.
            Gold.Spend(Gold.gold - 10);
            int gold = Gold.gold;
            var screen = Run(Enter, "wait 1", "click UpgradeButton", "wait 1", "look");
            Assert.Equal(gold, Gold.gold);
            Assert.Equal(1, Battle.level);
            Assert.DoesNotContain("Star2", screen);
            Assert.Contains("label UpgradePrice: 50", screen);
        }

        [Fact]
        public void AnUpgradeIsStillThereWhenTheProgramRunsAgain()
        {
            var path = Path.GetTempFileName();
            try
            {
                // The first run ends with 50 gold after paying 50, so a fresh file starts at 100.
                // The second run must show the same 50 and the level 2 star.
                var first = ExampleProcess.Run(path, Enter, "wait 1", "click UpgradeButton", "wait 1", "look");
                var second = ExampleProcess.Run(path, Enter, "wait 1", "look");
                Assert.Contains("label GoldLabel: 50", first);
                Assert.Contains("label GoldLabel: 50", second);
                Assert.Contains("sprite Star2: star", second);
                Assert.Contains("label UpgradePrice: 100", second);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AStarOnLevelOneUnlocksTheScoutTankInTheShopAndInTankSelect()
        {
            // Records a campaign result on level 1, which must unlock the scout tank in both
            // places.
            LevelStats.SetLevelStats(1, 1, LevelStats.LevelType.Campaign, 1);
            var shop = Run(Enter, "wait 1", "center ScoutTankItem", "wait 1", "look");
            Assert.Contains("sprite ScoutTankUnlocked", shop);
            Assert.Contains("sprite UpgradeButton", shop);
            Assert.DoesNotContain("sprite TankLocked", shop);
            var select = Run("key Escape", "wait 0.5", "click PlayButton", "wait 0.5", "tap @Level1Open", "wait 1",
                "click NextButton", "wait 0.5", "center ScoutTankItem", "look");
            Assert.Contains("node tankSelect", select);
            Assert.Contains("sprite ScoutTankUnlocked", select);
            Assert.Contains("sprite FightButton", select);
            Assert.Equal(TankType.ScoutTank, Player.instance.selectedTankType);
        }

        [Fact]
        public void TheStoreRefusesTheBuyButtonAndGoldIsUnchanged()
        {
            var screen = Run(Enter, "wait 1", "look");
            int gold = Gold.gold;
            var bought = Run("click BuyButton", "wait 0.5", "look");
            Assert.Contains("label PriceLabel: $0.99", screen);
            Assert.Contains("[billing] remove_ads not paid", bought);
            Assert.Equal(gold, Gold.gold);
            // A refused purchase must not set remove_ads.
            Assert.False(Player.remove_ads);
        }

        [Fact]
        public void TheMenuButtonGoesBackToTheMenu()
        {
            var screen = Run(Enter, "wait 1", "click MenuButton", "wait 0.5", "look");
            Assert.Contains("[scene] Menu", screen);
            Assert.Contains("node main", screen);
        }

        [Fact]
        public void TheUpgradeButtonSpendsOnlyWhenTheGoldCoversThePrice()
        {
            Run(Enter, "wait 1");
            // Calls the click action directly. 49 gold is one short of 50, so nothing changes, and
            // one more gold makes exactly 50, which is spent down to 0 for level 2.
            var button = Game.Find("UpgradeButton").GetComponent<UIUpgradeTankButton>();
            Gold.Spend(Gold.gold);
            Gold.Make(49);
            button.ActionAfterClick();
            Assert.Equal((1, 49), (Battle.level, Gold.gold));
            Gold.Make(1);
            button.ActionAfterClick();
            Assert.Equal((2, 0), (Battle.level, Gold.gold));
        }
    }

    public class ShopRuleTests : GameTest
    {
        public ShopRuleTests() : base(false)
        {
        }

        /// <summary>A tank with four stat rows, woken as a scene load wakes it.</summary>
        static TankData NewTank(int reqLevel)
        {
            var go = new GameObject("Tank");
            // The object stays inactive while components are added, so they wake only on
            // SetActive(true), after reqLevel and levelStats are set.
            go.SetActive(false);
            var data = go.AddComponent<TankData>();
            data.tankType = TankType.T57Heavy;
            data.reqLevel = reqLevel;
            data.levelStats = new TankLevelStats[4];
            for (int i = 0; i < data.levelStats.Length; i++)
                data.levelStats[i] = go.AddComponent<TankLevelStats>();
            go.SetActive(true);
            return data;
        }

        [Fact]
        public void ATankUnlocksOnlyWhenItsRequiredLevelHasAStar()
        {
            // With LEVELS_COUNT as the required level, a star on level 1 leaves the tank at 0.
            // After lowering it to 1, the same result raises the tank to 1.
            var data = NewTank(LevelStats.LEVELS_COUNT);
            LevelStats.SetLevelStats(1, 1, LevelStats.LevelType.Campaign, 1);
            Assert.Equal(0, data.level);
            data.reqLevel = 1;
            LevelStats.SetLevelStats(1, 1, LevelStats.LevelType.Campaign, 1);
            Assert.Equal(1, data.level);
        }

        [Fact]
        public void UpgradesStopAtTheLastStatsRow()
        {
            var data = NewTank(0);
            // Five upgrades with four rows stop at index 3, and the level is saved under the tank
            // type plus _level.
            for (int i = 0; i < 5; i++)
                data.Upgrade();
            Assert.Equal(3, data.level);
            Assert.Same(data.levelStats[3], data.currentStats);
            Assert.Equal(3, PlayerPrefs.GetInt("T57Heavy_level"));
        }

        [Fact]
        public void GoldRefusesToSpendANegativeValueOrMoreThanTheBalance()
        {
            int gold = Gold.gold;
            // A negative amount and one more than the balance are both refused, and the balance
            // stays the same.
            Assert.False(Gold.Spend(-5));
            Assert.False(Gold.Spend(gold + 1));
            Assert.Equal(gold, Gold.gold);
        }
    }
}
