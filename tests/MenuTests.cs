/*
 * Drives the title, pause and world menus end to end with GameFixture. Key presses and option
 * labels steer the game, and the assertions read shown texts, the focused menu, shared Game1
 * fields, and private fields fetched by name or reflection. Saving writes savegame.sav under
 * fx.Home, so tests that depend on a save file's presence delete it first. Trial mode is a private
 * static field on Guide that reflection flips. Every test that turns it off turns it back on in a
 * finally block, because the state is shared across the Game collection.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using WindowsGame1.Menus;
using Xunit;

namespace WindowsGame1.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        readonly GameFixture fx;

        public MenuTests(GameFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// The save files in the storage folders under the test's home.
        /// </summary>
        string[] Saves()
        {
            // The search is recursive because the file sits in a storage folder below Home. An
            // empty array means nothing was saved, which the tests check directly.
            return Directory.GetFiles(fx.Home, "savegame.sav", SearchOption.AllDirectories);
        }

        void DeleteSaves()
        {
            foreach (string save in Saves()) File.Delete(save);
        }

        /// <summary>
        /// Saves from the world menu with trial mode set off by this test.
        /// </summary>
        void Save()
        {
            TrialMode(false);
            try
            {
                fx.Press(Keys.Back);
                fx.Choose("Save");
                fx.Read("Saved!");
                fx.Press(Keys.LeftControl);
            }
            finally
            {
                TrialMode(true);
            }
        }

        static void TrialMode(bool on)
        {
            // The field is static, so the target passed to SetValue is null.
            typeof(Guide).GetField("trialMode", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, on);
        }

        [Fact]
        public void NewGameStartsAFreshCharacterOnTheWorldMap()
        {
            // The title is reached first and the state is changed afterwards. New Game must then
            // reset every one of these values.
            fx.ToTitle();
            fx.Run(() =>
            {
                Game1.Character.Level = 9;
                Game1.Character.Potions = 0;
                Game1.Boss2 = true;
                fx.Get<List<string>>("OpenedChests").Add("ChestFirst1");
            });
            fx.Press(Keys.F1);
            fx.Choose("New Game");

            Assert.Contains(fx.Texts(), t => t.StartsWith("The world is overrun with monsters!"));
            Assert.Equal(1, Game1.Character.Level);
            Assert.Equal(20, Game1.Character.HP);
            Assert.Equal(3, Game1.Character.Potions);
            Assert.False(Game1.Boss2);
            Assert.Empty(fx.Get<List<string>>("OpenedChests"));
            Assert.Equal("outside1", fx.Map.Level);
            Assert.Equal(new Vector2(500, 3000), fx.Player.drawPosition);
            Assert.Same(fx.Get<Song>("m_world"), MediaPlayer.Queue.ActiveSong);

            // After the opening text is read, no menu is left and the game is no longer on the
            // title.
            fx.Read("The world is overrun");
            Assert.False(fx.Menus.HasMenus());
            Assert.False(fx.Get<bool>("OnMain"));
        }

        [Fact]
        public void LoadGameWithoutASaveOrSignInSaysSo()
        {
            DeleteSaves();
            fx.ToTitle();
            fx.Press(Keys.F1);
            fx.Choose("Load Game");
            Assert.Contains("No save game exists on the selected storage device.", fx.Texts());
            fx.Read("No save game");

            // Clearing the signed-in list makes the second load refuse before it looks for a save,
            // so the game stays on the title.
            Gamer.SignedInGamers.gamers.Clear();
            fx.Choose("Load Game");
            Assert.Equal(new[] { "You must be signed in to save or load a game." }, fx.Texts());
            Assert.True(fx.Get<bool>("OnMain"));
        }

        [Fact]
        public void LoadGameRestoresTheSavedGame()
        {
            fx.NewGame();
            fx.Place("outside1", 1000, 2000);
            Character c = Game1.Character;
            fx.Run(() =>
            {
                fx.Player.lastExit = new Vector2(2340, 3000);
                c.Level = 7; c.XP = 900; c.MaxHP = 60; c.HP = 33; c.MaxMP = 21; c.MP = 5; c.Potions = 4; c.Gold = 321;
                c.Weapon = "Steel Sword"; c.Armor = "Leather Armor"; c.BaseAttack = 9; c.WeaponAttack = 2; c.Defense = 1;
                c.Monsters = new List<string> { "Sludge" };
                c.Magic = new List<string> { "Fire", "Heal" };
                fx.Get<List<string>>("OpenedChests").Add("ChestWorld1");
                Game1.Boss2 = true;
            });
            Save();

            fx.NewGame();
            // Boss1 is set after the save, so loading must turn it back off, while Boss2 comes
            // back as saved.
            Game1.Boss1 = true; // beaten after the save
            fx.ToTitle();
            fx.Press(Keys.F1);
            fx.Choose("Load Game");

            Assert.False(fx.Get<bool>("OnMain"));
            Assert.Equal("outside1", fx.Map.Level);
            Assert.Equal(new Vector2(1000, 2000), fx.Player.drawPosition);
            Assert.Equal(new Vector2(2340, 3000), fx.Player.lastExit);
            c = Game1.Character;
            Assert.Equal(new object[] { 7, 900, 60, 33, 21, 5, 4, 321, "Steel Sword", "Leather Armor", 9, 2, 1 },
                new object[] { c.Level, c.XP, c.MaxHP, c.HP, c.MaxMP, c.MP, c.Potions, c.Gold, c.Weapon, c.Armor, c.BaseAttack, c.WeaponAttack, c.Defense });
            Assert.Equal(new[] { "Sludge" }, c.Monsters);
            Assert.Equal(new[] { "Fire", "Heal" }, c.Magic);
            Assert.Equal(new[] { "ChestWorld1" }, fx.Get<List<string>>("OpenedChests"));
            Assert.False(Game1.Boss1);
            Assert.True(Game1.Boss2);
            // The boss flags decide the map contents on load: beaten WorldBoss2 is removed, and
            // WorldBoss1 is present again.
            Assert.Contains("WorldBoss1", fx.Map.currentGridMap().interactiveList.Keys);
            Assert.DoesNotContain("WorldBoss2", fx.Map.currentGridMap().interactiveList.Keys);
        }

        [Fact]
        public void CreditsOpenAndClose()
        {
            fx.ToTitle();
            fx.Press(Keys.F1);
            fx.Choose("Credits");
            // Two frames give the credits menu time to open before it is looked for.
            fx.Frames(2);
            Assert.Contains(fx.AllMenus(), m => m is CreditsMenu);

            // CreditsWindow closes on Confirm and Cancel alike, and focus goes back to the title
            // menu.
            fx.Press(Keys.Enter);
            Assert.DoesNotContain(fx.AllMenus(), m => m is CreditsMenu);
            Assert.True(fx.Focused() is MainMenu);
        }

        [Fact]
        public void QuitFromTheMainMenuThePauseMenuAndEscape()
        {
            // ExitRequested clears the flag as it reads it. This first call discards anything left
            // over, which is also why the check after "No" can be false.
            fx.ExitRequested();
            fx.ToTitle();
            fx.Press(Keys.F1);
            fx.Choose("Quit");
            Assert.True(fx.ExitRequested());

            fx.NewGame();
            fx.Press(Keys.Delete);
            fx.Choose("Quit");
            Assert.Contains("Are you sure?", fx.Texts());
            fx.Choose("No");
            Assert.False(fx.ExitRequested());
            Assert.True(fx.Focused() is PauseMenu);
            fx.Choose("Quit");
            fx.Choose("Yes");
            Assert.True(fx.ExitRequested());

            // Escape quits without asking for confirmation.
            fx.Press(Keys.Escape);
            Assert.True(fx.ExitRequested());
        }

        [Fact]
        public void PauseMenuGoesBackToTheTitleOnlyWhenConfirmed()
        {
            fx.NewGame();
            fx.Press(Keys.Delete);
            Assert.True(fx.Focused() is PauseMenu);
            fx.Choose("Main Menu");
            Assert.Contains("Are you sure?", fx.Texts());
            fx.Choose("No");
            Assert.False(fx.Get<bool>("OnMain"));

            fx.Choose("Main Menu");
            fx.Choose("Yes");
            Assert.True(fx.Get<bool>("OnMain"));
            Assert.Same(fx.Get<Song>("m_menu"), MediaPlayer.Queue.ActiveSong);
            fx.Frames(2);
            Assert.False(fx.Menus.HasMenus());
        }

        [Fact]
        public void HowToPlayPagesToItsEnd()
        {
            fx.NewGame();
            fx.Press(Keys.Delete);
            fx.Choose("How to Play");
            DialogWindow window = (DialogWindow)fx.AllMenus().OfType<HowToPlayMenu>().Single().Windows[0];
            FieldInfo page = typeof(DialogWindow).GetField("page", BindingFlags.Instance | BindingFlags.NonPublic);
            // Pages and page are private, so the page count and the current index are read by
            // reflection.
            int pages = ((List<List<string>>)typeof(DialogWindow).GetField("Pages", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window)).Count;

            for (int i = 1; i < pages; i++)
            {
                // Each double Enter moves on exactly one page. The press after the last page
                // closes the menu and returns focus to the pause menu.
                fx.Press(Keys.Enter, Keys.Enter);
                Assert.Equal(i, (int)page.GetValue(window));
            }
            fx.Press(Keys.Enter, Keys.Enter);
            Assert.DoesNotContain(fx.AllMenus(), m => m is HowToPlayMenu);
            Assert.True(fx.Focused() is PauseMenu);
        }

        [Fact]
        public void WorldMenuStatusMagicAndPotion()
        {
            fx.NewGame();
            fx.Run(() =>
            {
                Game1.Character.Magic = new List<string> { "Birdseye", "Fire", "Heal" };
                Game1.Character.MaxMP = Game1.Character.MP = 20;
            });
            fx.Press(Keys.Back);
            Menu world = fx.Menus.Menus["World"];
            // The world menu's third window is shown when the menu opens and hidden after one Down
            // press.
            Assert.False(world.Windows[2].Hide);
            fx.Press(Keys.Down);
            Assert.True(world.Windows[2].Hide);

            fx.Choose("Magic");
            fx.Choose("Heal");
            Assert.Contains("Your hit points are already full!", fx.Texts());
            fx.Read("already full");
            Game1.Character.HP = 5;
            fx.Choose("Heal");
            // The rolls are not fixed here, so Heal adds 9 or 10 to the 5 HP. MP goes from 20 to
            // 18, and Birdseye later costs 1 more (17).
            Assert.InRange(Game1.Character.HP, 14, 15);
            Assert.Equal(18, Game1.Character.MP);
            fx.Read("You cast the spell Heal");
            fx.Choose("Fire");
            Assert.Contains("Can't cast this spell when not in combat.", fx.Texts());
            fx.Read("Can't cast");
            fx.Choose("Birdseye");
            Assert.InRange(fx.Get<int>("ZoomAnimation"), 250, 299);
            Assert.Equal(17, Game1.Character.MP);
            // Birdseye closes every menu and starts the zoom.
            Assert.False(fx.Menus.HasMenus());

            fx.Place("firsttown", 60, 400);
            fx.Press(Keys.Back);
            fx.Choose("Magic");
            fx.Choose("Birdseye");
            // Inside a town Birdseye is refused, and no MP is spent.
            Assert.Contains("Can't cast this spell while in a town or dungeon!", fx.Texts());
            fx.Read("Can't cast");
            fx.Press(Keys.LeftControl);

            Game1.Character.HP = Game1.Character.MaxHP;
            fx.Choose("Potion");
            Assert.Contains("Your hit points are already full!", fx.Texts());
            fx.Read("already full");
            Game1.Character.HP = 4;
            fx.Choose("Potion");
            // A potion heals 10 (4 to 14) and uses one of the 3.
            Assert.Equal(14, Game1.Character.HP);
            Assert.Equal(2, Game1.Character.Potions);
            fx.Read("You use a potion!");
            Game1.Character.Potions = 0;
            fx.Choose("Potion");
            Assert.Contains("You don't have any potions.", fx.Texts());
        }

        [Fact]
        public void WorldMenuMonstersListsTheCapturedShare()
        {
            fx.NewGame();
            fx.Press(Keys.Back);
            fx.Choose("Monsters");
            Assert.Contains("You haven't captured any monsters yet.", fx.Texts());
            fx.Read("haven't captured");

            Game1.Character.Monsters = new List<string> { "Sludge", "Siren", "Snowman" };
            fx.Choose("Monsters");
            // The expected share uses integer division, to match the truncating cast in
            // MonsterMenu. With 20 monsters, for example, both give 15.
            Assert.Contains("Captured " + 300 / Game1.MonsterCount + " % of all monsters", fx.Texts());
            fx.Frames(40); // the caption is shown in full
            // Outside combat the entry is refused with a message, and the monster menu keeps
            // focus.
            fx.Choose("Siren");
            Assert.Contains("You have to be in combat to summon a monster.", fx.Texts());
            fx.Read("You have to be in combat");
            Assert.True(fx.Focused() is MonsterMenu);
        }

        [Fact]
        public void SaveIsRefusedInTrialModeAndWritesTheGameOtherwise()
        {
            DeleteSaves();
            fx.NewGame();
            fx.Press(Keys.Back);
            fx.Choose("Save");
            Assert.Contains("Saving is disabled in trial mode.  Press X to buy!", fx.Texts());
            // In trial mode nothing is written to disk.
            Assert.Empty(Saves());
            fx.Read("Saving is disabled");

            TrialMode(false);
            try
            {
                fx.Choose("Save");
                Assert.Contains("Saved!", fx.Texts());
                Assert.Single(Saves());
                fx.Read("Saved!");

                DeleteSaves();
                // Signing everyone out makes the save refuse, and no file appears.
                Gamer.SignedInGamers.gamers.Clear();
                fx.Choose("Save");
                Assert.Contains("You must be signed in to save or load a game.", fx.Texts());
                Assert.Empty(Saves());
            }
            finally
            {
                TrialMode(true);
            }
        }

        /// <summary>
        /// Counts as bright only when all three channels are above 200.
        /// </summary>
        static bool Bright(Color c)
        {
            return c.R > 200 && c.G > 200 && c.B > 200;
        }

        [Fact]
        public void TrialModeShowsPressXToBuyOnTheWorldScreen()
        {
            // X is a gamepad button, and no gamepad input can be given here; this test shows the
            // window only.
            fx.NewGame();
            // Two screenshots of the same scene, one in trial mode and one with it off, so that
            // only the trial caption differs.
            Color[] trial = fx.Screen();
            TrialMode(false);
            Color[] bought;
            try
            {
                bought = fx.Screen();
            }
            finally
            {
                TrialMode(true);
            }

            // The pixel arrays are row-major, so the pixel at (x, y) sits at y * ResolutionWidth +
            // x. The area covers x 160 to 419 and y 600 to 639.
            Rectangle area = new Rectangle(160, 600, 260, 40);
            System.Func<Color[], int> brightPixels = pixels => Enumerable.Range(area.Top, area.Height)
                .SelectMany(y => Enumerable.Range(area.Left, area.Width).Select(x => pixels[y * Game1.ResolutionWidth + x]))
                .Count(Bright);
            // The caption must light more than 50 pixels in trial mode and none once trial mode is
            // off.
            Assert.True(brightPixels(trial) > 50);
            Assert.Equal(0, brightPixels(bought));
        }
    }
}
