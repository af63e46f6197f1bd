/*
 * Boots with the base's default start and checks that the boot scene and menu theme were printed,
 * and that the main menu node shows a numeric gold label.
 */
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void BootOpensTheMainMenuWithGoldAndMenuMusic()
        {
            var screen = Run("look");
            Assert.Contains("[scene] Boot", Printed);
            Assert.Contains("[sound] menu_theme", Printed);
            Assert.Contains("node main", screen);
            Assert.Matches(@"label GoldLabel: \d+", screen);
        }
    }
}
