/*
 * Checks that saved progress carries over between separate runs of the program. Each check writes
 * a temp prefs file of tab-separated lines and starts the program on it through
 * ExampleProcess.Run. The constructor asserts that the program's assembly and runtime config sit
 * beside the tests, and Dispose deletes the temp file after each check.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    public class ProgressTests : IDisposable
    {
        readonly string prefs = Path.GetTempFileName();

        public ProgressTests()
        {
            Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "Example.dll")));
            Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "Example.runtimeconfig.json")));
        }

        public void Dispose()
        {
            File.Delete(prefs);
        }

        /// <summary>
        /// Replaces the whole file with the given lines, then opens the map and returns what it
        /// shows.
        /// </summary>
        string Map(params string[] saved)
        {
            File.WriteAllLines(prefs, saved);
            return ExampleProcess.Run(prefs, "click PlayButton", "wait 0.5", "look");
        }

        [Fact]
        public void GoldSavedInOneRunShowsInTheNext()
        {
            File.WriteAllText(prefs, "i\tGold\t250\n");
            Assert.Contains("label GoldLabel: 250", ExampleProcess.Run(prefs, "look"));
        }

        [Theory]
        [InlineData("i\t1_1_1\t2", 2)]
        [InlineData("i\tLevel0\t3", 3)]
        public void LevelStarsSavedShowOnTheMapAndOpenTheNextLevel(string saved, int stars)
        {
            // Stars 1 up to the saved count must show as star sprites and the rest must not. Both
            // key forms count for Level1 and open Level2.
            var screen = Map(saved);
            for (int star = 1; star <= 3; star++)
                Assert.Equal(star <= stars, screen.Contains("sprite Level1Star" + star + ": star"));
            Assert.Contains("shown Level2Open", screen);
        }

        [Fact]
        public void StarsWonAfterTheOldKeysWereConvertedSurviveARestart()
        {
            Map("i\tLevel0\t3");
            // A key for the second level is added after the first run. The restart must show its
            // two stars and open no third level.
            File.AppendAllLines(prefs, new[] { "i\t1_1_2\t2" });
            var screen = ExampleProcess.Run(prefs, "click PlayButton", "wait 0.5", "look");
            Assert.Contains("sprite Level2Star2: star", screen);
            Assert.DoesNotContain("Level3", screen);
        }
    }
}
