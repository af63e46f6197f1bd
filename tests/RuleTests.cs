/*
 * Checks single rules one at a time: the touch stick's offset, the volume defaults, prefs keys
 * shared between PlayerPrefsPlus and PlayerPrefs, level loading order, and battle id numbering.
 * The constructor passes false, so only the loading checks call Game.Start. Load runs one action
 * on the controller and returns what a short wait then printed.
 */
using System.Linq;
using Example;
using RENLEZA;
using RENLEZA.UI.Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class RuleTests : GameTest
    {
        public RuleTests() : base(false)
        {
        }

        [Theory]
        [InlineData(50, 0, 0.5f, 0)]
        [InlineData(-30, 40, -0.3f, 0.4f)]
        [InlineData(300, 400, 0.6f, 0.8f)]
        public void TheStickIsItsFingersOffsetOverTheRadiusAtMostOneAndZeroOnRelease(float dx, float dy, float x, float y)
        {
            var stick = new GameObject("Stick").AddComponent<DynamicStick>();
            Host.TouchDown(0, new Vector2(200, 200));
            Host.Frame();
            stick.SetPressed(true);
            // A second finger goes down elsewhere in the same frame as the move, yet the offset
            // still follows finger 0.
            Host.TouchDown(1, new Vector2(900, 300));
            Host.TouchMove(0, new Vector2(200 + dx, 200 + dy));
            Host.Frame();
            // (50, 0) gives 0.5, so the radius is 100 pixels. (300, 400) is 500 away, giving (3,
            // 4), which is cut to length 1 as (0.6, 0.8).
            Assert.Equal(x, stick._JoyOffset.x, 3);
            Assert.Equal(y, stick._JoyOffset.y, 3);

            stick.SetPressed(false);
            Host.Frame();
            Assert.Equal(Vector2.zero, stick._JoyOffset);
        }

        [Fact]
        public void VolumesDefaultToOneAndAreEnabledAboveZero()
        {
            Assert.Equal(1f, MyUserSettings.SoundVolume);
            Assert.Equal(1f, MyUserSettings.MusicVolume);
            MyUserSettings.SetSoundVolume(0);
            // 0.01 is above zero, so music counts as enabled while sound at 0 does not.
            MyUserSettings.SetMusicVolume(0.01f);
            Assert.False(MyUserSettings.SoundEnabled);
            Assert.True(MyUserSettings.MusicEnabled);
        }

        [Fact]
        public void PlayerPrefsPlusSharesPlainKeysWithPlayerPrefs()
        {
            PlayerPrefsPlus.SetInt("Gold", 7);
            PlayerPrefs.SetInt("remove_ads", 1);
            PlayerPrefs.SetInt("PU_Speed", 2);
            Assert.Equal(7, PlayerPrefs.GetInt("Gold"));
            Assert.True(PlayerPrefsPlus.GetBool("remove_ads"));
            // A stored 1 reads as true and a stored 2 reads as false.
            Assert.False(PlayerPrefsPlus.GetBool("PU_Speed"));
        }

        [Fact]
        public void StartPlaysTheChosenLevelNextAddsOneAndRestartKeepsIt()
        {
            Game.Start();
            LevelLoadingController.NextSingleLevel = 1;
            Assert.Contains("[scene] Level1", Load(c => c.StartGame()));
            Assert.Contains("[scene] Level2", Load(c => c.LoadNext()));
            // LoadNext raises NextSingleLevel from 1 to 2, and Restart reloads Level2 without
            // changing it.
            Assert.Equal(2, LevelLoadingController.NextSingleLevel);
            Assert.Contains("[scene] Level2", Load(c => c.Restart()));
            Assert.Equal("Level2", SceneManager.GetActiveScene().name);
            Assert.Equal(2, LevelLoadingController.CurrentSingleLevel);
        }

        [Fact]
        public void BattleIdsStartAgainAtOneOnEachLevelLoad()
        {
            Game.Start();
            LevelLoadingController.NextSingleLevel = 1;
            foreach (var load in new System.Action<LevelLoadingController>[] { c => c.StartGame(), c => c.LoadNext(), c => c.Restart() })
            {
                // Five ids are drawn to move the counter off its start before each load.
                for (int i = 0; i < 5; i++)
                    BattleID.GetID();
                Load(load);
                int enemies = Host.Roots().SelectMany(r => r.GetComponentsInChildren<BattleID>()).Count(b => !b.isPlayer);
                // After a load, the next id is one past the number of enemy BattleIDs. For
                // example, three enemies leave the next id at 4. The player's id is not counted.
                Assert.Equal(enemies + 1, BattleID.GetID());
            }
        }

        string Load(System.Action<LevelLoadingController> load)
        {
            load(LevelLoadingController.instance);
            // A 0.02 wait is long enough for the scene switch to print.
            return Run("wait 0.02");
        }
    }
}
