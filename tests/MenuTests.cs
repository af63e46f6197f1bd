/*
 * Drives the menu scene through scripted commands and checks navigation, settings, level and tank
 * choice, ads, purchases and music. The constructor passes false to the base, and each check then
 * calls Game.Start itself, after setting any ad or billing switch that must hold at start.
 * ToTankSelect and ToBattle are shared command sequences, and Before checks the order of two
 * entries in the printed log.
 */
using System.Linq;
using Ads;
using Example;
using RENLEZA;
using RENLEZA.UI;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests : GameTest
    {
        public MenuTests() : base(false)
        {
        }

        /// <summary>
        /// Reaches tank select by opening the map, tapping the open Level1 marker and pressing
        /// Next. ToBattle appends the fight button and a longer wait for the level scene to load.
        /// </summary>
        static readonly string[] ToTankSelect = { "click PlayButton", "wait 0.5", "tap @Level1Open", "wait 1", "click NextButton", "wait 0.5" };
        static readonly string[] ToBattle = ToTankSelect.Concat(new[] { "click FightButton", "wait 2" }).ToArray();

        static AudioSource Music
        {
            get { return MusicPlayer.instance.GetComponent<AudioSource>(); }
        }

        /// <summary>
        /// The search for then starts at the index of first, so a match of then earlier in the log
        /// does not count, and a missing first fails. The message carries the whole log.
        /// </summary>
        static void Before(string printed, string first, string then)
        {
            int at = printed.IndexOf(first);
            Assert.True(at >= 0 && printed.IndexOf(then, at) > at, first + " then " + then + " in:\n" + printed);
        }

        [Fact]
        public void EscapeGoesBackToTheNodeItCameFrom()
        {
            Game.Start();
            Assert.Contains("node tankSelect", Run(ToTankSelect.Append("look").ToArray()));
            Assert.Contains("node map", Run("key Escape", "wait 0.5", "look"));
            Assert.Contains("node main", Run("key Escape", "wait 0.5", "look"));
        }

        [Fact]
        public void AButtonWithoutAScaleTweenActsAtOnce()
        {
            Game.Start();
            // With no scale tween, the button acts without waiting on an animation.
            Game.Find("SettingsButton").GetComponent<AnimatedButton>().tweenScale = null;
            Assert.Contains("node settings", Run("click SettingsButton", "wait 0.5", "look"));
        }

        [Fact]
        public void EscapeTwiceQuicklyShowsTheExitAdThenQuits()
        {
            Game.Start();
            // Two Escape keys with no wait between them count as quick, and the interstitial must
            // be printed before the quit.
            var printed = Run("key Escape", "key Escape", "wait 0.5");
            Before(printed, "[ad] interstitial", "[quit]");
            Assert.True(Host.HasQuit);
        }

        [Fact]
        public void SlidersSaveTheVolumesAndShowMutedIcons()
        {
            Game.Start();
            var screen = Run("click SettingsButton", "wait 0.5", "slide SoundSlider 0", "slide MusicSlider 0.3", "look");
            Assert.Contains("sprite SoundOff", screen);
            Assert.DoesNotContain("SoundOn", screen);
            Assert.Contains("sprite MusicOn", screen);
            Assert.Equal(0.3f, Music.volume);
            Assert.Contains("sprite MusicOff", Run("slide MusicSlider 0", "look"));
            Host.PrefsPath = prefs;
            Assert.Equal(0f, MyUserSettings.SoundVolume);
            // Reading with a default of 1 makes this fail if the music volume was never written.
            Assert.Equal(0f, PlayerPrefs.GetFloat("MusicVolume", 1));
        }

        [Fact]
        public void TapOnALockedLevelDoesNothingAndOnAnOpenOneChoosesItAndScrollsThereEachTime()
        {
            // Run as a program of its own, so that Level2 is still locked whatever this process has won;
            // NextButton is touched in a corner, away from the markers.
            var locked = ExampleProcess.Run(prefs, "click PlayButton", "wait 0.5", "tap @Level2Locked", "wait 1", "click NextButton 0 0", "wait 0.5", "look");
            // The locked tap leaves the chosen level at 0.
            Assert.Contains("label LevelText: Level 0", locked);

            Game.Start();
            Run("click PlayButton", "wait 0.5");
            // Reset to 0, so that only the tap on Level1 can set it to 1.
            LevelLoadingController.NextSingleLevel = 0;
            var camera = Game.Find("MapCamera").transform;
            // The camera is scrolled off before each tap, so the position check proves that the
            // tap scrolled it back to Level1. The second round, after returning from tank select,
            // proves this happens each time.
            camera.GetComponent<UIDraggableCamera>().Scroll(-0.03f);
            Run("tap @Level1Open", "wait 1");
            Assert.Equal(1, LevelLoadingController.NextSingleLevel);
            // The camera's x must match Level1 to one decimal place.
            Assert.Equal(Game.Find("Level1").transform.position.x, camera.position.x, 1);
            Assert.Contains("label LevelText: Level 1", Run("click NextButton", "wait 0.5", "look"));
            Run("wait 3", "key Escape", "wait 0.5");
            camera.GetComponent<UIDraggableCamera>().Scroll(-0.03f);
            Run("tap @Level1Open", "wait 1");
            Assert.Equal(Game.Find("Level1").transform.position.x, camera.position.x, 1);
        }

        [Fact]
        public void ALockedTankCantBePlayedAndAFreeOneIsSelectedAndAnItemUnlockedLaterTakesTouches()
        {
            Game.Start();
            Run(ToTankSelect);
            // The first tank at level 0 is a locked one. Its item must show its required level and
            // offer no fight button.
            var locked = TankDataManager.instance.tanksData.First(t => t.level == 0);
            var screen = Run("center " + locked.tankType + "Item", "look");
            Assert.Contains("label " + locked.tankType + "ReqLevel: " + locked.reqLevel, screen);
            Assert.DoesNotContain("FightButton", screen);

            Assert.Contains("sprite FightButton", Run("center DevastatorItem", "look"));
            Assert.Equal(TankType.Devastator, Player.instance.selectedTankType);

            locked.Upgrade(); // unlocked, as a star on its required level does
            Run("key Escape", "wait 0.5", "tap @Level1Open", "wait 1", "click NextButton", "wait 0.5");
            // After the menu is rebuilt, the item of the tank unlocked earlier has its collider
            // enabled, so it takes touches.
            Assert.True(Game.Find(locked.tankType + "Item").GetComponent<Collider>().enabled);
        }

        [Fact]
        public void TheMenuLoadsAnInterstitialAndTheBattleShowsItBeforeTheLevel()
        {
            Game.Start();
            Assert.True(AdsManager.instance.admob.iBannerIsLoaded);
            var printed = Run(ToBattle);
            Before(printed, "[ad] interstitial", "[scene] Level1");
        }

        [Fact]
        public void WithAdsRemovedByAPaidPurchaseTheBattleStartsWithoutAnInterstitial()
        {
            // The paid switch is set before Game.Start so that the purchase succeeds.
            Billing.BillingPurchase.paid = true;
            Game.Start();
            Assert.Contains("[billing] remove_ads paid", Run("click ShopButton", "wait 1", "click BuyButton", "click MenuButton", "wait 1"));
            var printed = Run(ToBattle);
            Assert.DoesNotContain("[ad] interstitial", printed);
            Assert.Contains("[scene] Level1", printed);
        }

        [Theory]
        [InlineData(true, false, "[ad] video rewardedVideoZone")]
        [InlineData(false, true, "[ad] vungle video")]
        [InlineData(false, false, "[ad] interstitial")]
        public void ARewardedVideoFallsBackFromUnityAdsToVungleToAnInterstitial(bool unityAds, bool vungle, string shown)
        {
            // Each Theory row turns off one more provider: noFill is the opposite of unityAds, and
            // adAvailable follows vungle.
            UnityEngine.Advertisements.Advertisement.noFill = !unityAds;
            Vungle.adAvailable = vungle;
            Game.Start();
            bool finished = false;
            AdsManager.instance.OnRewardedVideoFinished += () => finished = true;
            // Only lines printed after this index are searched, and exactly one of them may start
            // with [ad].
            int from = Printed.Length;
            AdsManager.instance.ShowVideo();
            Assert.StartsWith(shown, Assert.Single(Printed.Substring(from).Split('\n'), l => l.StartsWith("[ad]")));
            // finished is true only when the first provider's video was shown.
            Assert.Equal(unityAds, finished);
        }

        [Fact]
        public void ALoadedRewardedVideoIsToldToItsOwnListenersNotTheInterstitials()
        {
            Game.Start();
            var told = new System.Collections.Generic.List<string>();
            AdsManager.instance.OnRewardedVideoLoaded += () => told.Add("video");
            AdsManager.instance.OnInterstitialLoaded += () => told.Add("interstitial");
            // Fires the loaded callback directly, and only the video listener may hear it.
            AdsManager.instance.onRewardedVideoLoaded();
            Assert.Equal(new[] { "video" }, told);
        }

        [Theory]
        [InlineData("exit", "[quit]")]
        [InlineData("battleAd", "[scene] Level1")]
        public void AnInterstitialThatFailsToLoadWhileAwaitedStillLetsTheMenuMoveOn(string node, string then)
        {
            // No interstitial ever loads, yet moving to the node must still reach the quit or the
            // level scene within the one-second wait.
            admob.Admob.noFill = true;
            Game.Start();
            Run(ToTankSelect);
            AdsManager.instance.LoadInterstitial(node);
            Menu.instance.MoveTo(Game.Find(node).GetComponent<RENLEZA.UI.Nodes.MenuNode>());
            var printed = Run("wait 1");
            Assert.DoesNotContain("[ad] interstitial", printed);
            Assert.Contains(then, printed);
        }

        [Fact]
        public void MenuMusicPlaysAtTheMusicVolumeAndNothingAfterMutingIt()
        {
            PlayerPrefs.SetFloat("MusicVolume", 0.4f);
            Game.Start();
            // Carriage returns are stripped so that \n matches on any line ending. \d allows any
            // numbered menu theme, played at the saved 0.4.
            Assert.Matches(@"\[scene\] Menu\n\[sound\] menu_theme_\d 0\.4", Printed.Replace("\r", ""));

            var printed = Run(new[] { "click SettingsButton", "wait 0.5", "slide MusicSlider 0", "key Escape", "wait 0.5" }
                .Concat(ToBattle).ToArray());
            Assert.Contains("[scene] Level1", printed);
            // After the level scene, no theme sound may follow, because the music volume was slid
            // to 0.
            Assert.DoesNotMatch(@"\[sound\] \w+_theme", printed.Substring(printed.IndexOf("[scene] Level1")));
            Assert.False(Music.isPlaying);
        }
    }
}
