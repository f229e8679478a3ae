/*
 * Checks the game's startup from the title screen: after ten frames the font and every monster
 * image are loaded, the menu song is the active song and the OnMain flag is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace WindowsGame1.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture fx;

        public StartTests(GameFixture fx)
        {
            this.fx = fx;
        }

        [Fact]
        public void TitleScreenPlaysMusicAndF1OpensTheMainMenu()
        {
            fx.Frames(10);
            Assert.NotNull(Game1.font);
            Assert.All(Game1.Monsters.Values, m => Assert.NotNull(m.Image));
            Assert.Same(fx.Get<Song>("m_menu"), MediaPlayer.Queue.ActiveSong);
            Assert.True(fx.Get<bool>("OnMain"));

            // F1 on the title screen must register a MainMenu in the menu system and leave a gamer
            // signed in as player one.
            fx.Press(Keys.F1);

            Menus.MenuSystem menus = fx.Get<Menus.MenuSystem>("menuSystem");
            Assert.True(menus.Menus.ContainsKey("MainMenu"));
            Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.One]);
        }
    }
}
