/*
 * Drives the running game through a shared GameFixture to check the overworld: walking, collision
 * and wrap-around, warps and their music, chests, dialog pages and codes, merchants, inns, random
 * encounters and the ending. Each test begins with NewGame, moves the player with Place or Visit,
 * feeds keys or frames, then asserts on Game1's static state, fields read from the fixture,
 * on-screen texts or sampled screen colours. Game1 keeps character, fade and combat state in
 * statics, so tests set the values they depend on instead of relying on what an earlier test left.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using WindowsGame1.Menus;
using WindowsGame1.World;
using Xunit;

namespace WindowsGame1.Tests
{
    /// <summary>
    /// Sharing the "Game" collection makes xUnit run these tests one after another rather than in
    /// parallel, since they all drive the one game held by GameFixture.
    /// </summary>
    [Collection("Game")]
    public class WorldTests
    {
        readonly GameFixture fx;

        public WorldTests(GameFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Reads the offer to its end, then picks the answer from the Yes/No window it brings up.
        /// </summary>
        void Answer(string choice)
        {
            fx.Press(Keys.Enter);
            // The choice can only be made once the focused menu holds two windows, the offer text
            // and the Yes/No window.
            fx.Until(() => fx.Focused().Windows.Count == 2);
            fx.Choose(choice);
        }

        [Fact]
        public void WalkingMovesIsStoppedByObjectsAndWrapsTheWorld()
        {
            fx.NewGame();
            fx.Place("outside1", 500, 3100);
            fx.Press(Keys.Right, 20);
            // Twenty right presses from x 500 must leave X between 540 and 560 while Y stays 3100,
            // and the camera's destination must follow the player exactly.
            Assert.InRange(fx.Player.drawPosition.X, 540, 560);
            Assert.Equal(3100, fx.Player.drawPosition.Y);
            Assert.Equal(fx.Player.drawPosition, fx.Get<Camera2D>("camera").destination);

            // ChestFirst1 stands at (180, 180); walking left from beside it gets nowhere past it.
            fx.Place("firsttown", 215, 180);
            fx.Press(Keys.Left, 20);
            // Starting at 215 and pressing left twenty times, the player must come to rest between
            // 205 and 212, well short of the chest at 180.
            Assert.InRange(fx.Player.drawPosition.X, 205, 212);

            fx.Place("outside1", 3, 3100);
            fx.Press(Keys.Left, 4);
            // From x 3, four left presses cross the world's left edge and the player reappears
            // beyond x 3500 on the far side.
            Assert.True(fx.Player.drawPosition.X > 3500);

            // The small box for narrow doorways is trimmed alike on every side.
            BoundingBox small = fx.Player.GetBoundingBoxSmall();
            Vector2 at = fx.Player.drawPosition;
            // Compares the box's top and bottom offsets from the draw position with its left and
            // right offsets, so any unequal trim fails.
            Assert.Equal(new[] { small.Min.Y - at.Y, small.Max.Y - at.Y }, new[] { small.Min.X - at.X, small.Max.X - at.X });
        }

        [Fact]
        public void WarpsLeadIntoEachAreaAndItsEdgeLeadsBack()
        {
            fx.NewGame();
            string[] areas = { "firsttown", "normalcave", "foresttown", "tower", "beachtown", "snowtown", "snowcave", "lavacave" };
            fx.Place("outside1", 0, 0);
            List<InteractiveObject> warps = fx.Map.currentGridMap().Warps;
            // The warps on outside1 must lead to exactly these areas and in this order.
            Assert.Equal(areas, warps.Select(w => w.targetMap));
            foreach (InteractiveObject warp in warps)
            {
                fx.Place("outside1", warp.drawPosition.X, warp.drawPosition.Y);
                fx.Frames(1);
                Assert.Equal(warp.targetMap, fx.Map.Level);
                Assert.Equal(warp.target, fx.Player.drawPosition);
                // Picks the expected song: "snowtown" gives m_snow, any other name containing
                // "town" gives m_town, and the rest give m_dungeon; "tower" does not contain
                // "town", so it expects m_dungeon.
                string song = warp.targetMap == "snowtown" ? "m_snow" : warp.targetMap.Contains("town") ? "m_town" : "m_dungeon";
                Assert.Same(fx.Get<Song>(song), MediaPlayer.Queue.ActiveSong);

                // The warp target is read while still inside the area, because it is the spot the
                // player must land on back in outside1.
                Vector2 back = fx.Map.warpTarget;
                fx.Until(() => Game1.Fade.Complete());
                // Puts the player 3 pixels from the area's left edge at the height they entered,
                // so four left presses are enough to leave it.
                fx.Run(() => fx.Player.drawPosition = new Vector2(3, warp.target.Y));
                fx.Press(Keys.Left, 4);
                Assert.Equal("outside1", fx.Map.Level);
                Assert.Equal(back, fx.Player.drawPosition);
                // Leaving must also record that spot as the player's last exit.
                Assert.Equal(back, fx.Player.lastExit);
                Assert.Same(fx.Get<Song>("m_world"), MediaPlayer.Queue.ActiveSong);
            }
        }

        [Fact]
        public void ChestsGiveTheirContentsOnceAndAreDrawnOpen()
        {
            fx.NewGame();
            Texture2D red = null;
            fx.Run(() =>
            {
                // A 30 by 30 texture filled with 900 red pixels replaces the opened-chest image,
                // so any strongly red pixel on screen shows the open chest is being drawn.
                red = new Texture2D(fx.Game.GraphicsDevice, 30, 30);
                red.SetData(Enumerable.Repeat(Color.Red, 900).ToArray());
                fx.Set("OpenedChest", red);
            });
            System.Func<bool> drawnOpen = () => fx.Screen().Any(c => c.R > 200 && c.G < 50 && c.B < 50);

            fx.Visit("firsttown", "ChestFirst1");
            Assert.Contains("The chest contained 10 gold.", fx.Texts());
            Assert.Equal(10, Game1.Character.Gold);
            fx.Read("The chest contained");
            Assert.True(drawnOpen());
            // Using the emptied chest again shows no text and leaves gold at 10, so the contents
            // are given only once.
            fx.Press(Keys.Space);
            Assert.Empty(fx.Texts());
            Assert.Equal(10, Game1.Character.Gold);

            fx.Visit("firsttown", "ChestFirst2");
            Assert.Equal(4, Game1.Character.Potions);
            fx.Read("a potion");

            fx.Visit("normalcave", "ChestNormal4");
            Assert.Equal("Battle Axe", Game1.Character.Weapon);
            Assert.Equal(5, Game1.Character.WeaponAttack);
            fx.Read("Battle Axe");

            fx.Visit("normalcave", "ChestNormal5");
            Assert.Equal("Leather Armor", Game1.Character.Armor);
            Assert.Equal(2, Game1.Character.Defense);
            fx.Read("Leather Armor");

            // Raising the attack to 50 makes the weapon in ChestNormal6 the weaker one: the chest
            // then pays gold, taking it from 10 to 15, and the Battle Axe is kept.
            Game1.Character.WeaponAttack = 50;
            fx.Visit("normalcave", "ChestNormal6");
            Assert.Contains(fx.Texts(), t => t.Contains("but your current weapon is stronger"));
            Assert.Equal(15, Game1.Character.Gold);
            Assert.Equal("Battle Axe", Game1.Character.Weapon);
            // Every opened chest is listed by name, in the order it was opened.
            Assert.Equal(new[] { "ChestFirst1", "ChestFirst2", "ChestNormal4", "ChestNormal5", "ChestNormal6" }, fx.Get<List<string>>("OpenedChests"));
        }

        [Fact]
        public void PeopleTalkPageByPage()
        {
            fx.NewGame();
            fx.Visit("firsttown", "FirstLakeGuy");
            DialogWindow window = (DialogWindow)fx.Menus.Menus["DialogMenu"].Windows[0];
            Assert.StartsWith("Your attack goes up", window.Dialog.Text);
            // Reads the private page field by reflection, so renaming it breaks this test.
            FieldInfo page = typeof(DialogWindow).GetField("page", BindingFlags.Instance | BindingFlags.NonPublic);

            // Two Enter presses bring the window to page index 1, and two more close the dialog so
            // no menus remain.
            fx.Press(Keys.Enter, Keys.Enter);
            Assert.Equal(1, (int)page.GetValue(window));
            fx.Press(Keys.Enter, Keys.Enter);
            Assert.False(fx.Menus.HasMenus());
        }

        [Fact]
        public void DialogCodesBreakLinesAndPagesAndSetSpeedAndColour()
        {
            fx.NewGame();
            FieldInfo pages = typeof(DialogWindow).GetField("Pages", BindingFlags.Instance | BindingFlags.NonPublic);
            FieldInfo character = typeof(DialogWindow).GetField("character", BindingFlags.Instance | BindingFlags.NonPublic);
            // "^N" breaks a line and "^P" starts a page, so "One^NTwo^PThree" becomes the pages
            // [One, Two] and [Three].
            DialogWindow window = new DialogWindow(0, 0, 700, 225, new Menu(), new Dialog("One^NTwo^PThree"));
            Assert.Equal(new[] { new[] { "One", "Two" }, new[] { "Three" } }, ((List<List<string>>)pages.GetValue(window)).Select(p => p.ToArray()));

            DialogWindow fast = new DialogWindow(0, 0, 700, 225, new Menu(), new Dialog("abcdefghijklmnop"));
            // The same letters preceded by "^S1" must reveal more slowly: after twelve updates the
            // slow window's character index must trail the fast one by more than 5.
            DialogWindow slow = new DialogWindow(0, 0, 700, 225, new Menu(), new Dialog("a^S1bcdefghijklmnop"));
            for (int i = 0; i < 12; i++)
            {
                fast.Update(new GameTime());
                slow.Update(new GameTime());
            }
            Assert.True((int)character.GetValue(slow) < (int)character.GetValue(fast) - 5);

            DialogWindow red = new DialogWindow(0, 0, 700, 225, new Menu(), new Dialog("^CRed Red words^CDefault and white"));
            DialogWindow white = new DialogWindow(0, 0, 700, 225, new Menu(), new Dialog("White words and white"));
            // Both windows get the same Confirm before drawing, so their drawings differ only in
            // their text.
            red.ProcessInput(MenuSystem.Direction.None, MenuSystem.Command.Confirm);
            white.ProcessInput(MenuSystem.Direction.None, MenuSystem.Command.Confirm);
            System.Func<Color, bool> isRed = c => c.R > 200 && c.G < 80 && c.B < 80;
            // Text after "^CRed" must put strongly red pixels on screen, while plain text must put
            // none there.
            Assert.Contains(fx.Screen(b => red.Draw(b, 0, 0)), c => isRed(c));
            Assert.DoesNotContain(fx.Screen(b => white.Draw(b, 0, 0)), c => isRed(c));
        }

        [Fact]
        public void MerchantsRefuseWeakerOrTooDearGearAndSellTheRest()
        {
            fx.NewGame();
            fx.Visit("firsttown", "FirstWeaponMerchant");
            // A new game cannot afford the 8-gold Steel Sword, so the merchant only explains why.
            Assert.Contains("I would try to sell you Steel Sword, but at 8 gold, you can't afford it!", fx.Texts());
            fx.Read("I would try");

            // With 20 gold the sale goes through: 20 - 8 leaves 12 gold, and attack becomes 7.
            Game1.Character.Gold = 20;
            fx.Press(Keys.Space);
            Assert.Contains(fx.Texts(), t => t.StartsWith("Would you like to buy Steel Sword for 8 gold?"));
            Answer("Yes");
            Assert.Equal("Steel Sword", Game1.Character.Weapon);
            Assert.Equal(7, Game1.Character.Attack);
            Assert.Equal(12, Game1.Character.Gold);
            fx.Read("Thank you for your purchase!");

            fx.Press(Keys.Space);
            // Offered the same sword again, the merchant refuses because the current weapon is not
            // weaker.
            Assert.Contains("I would try to sell you Steel Sword, but your current weapon is stronger.", fx.Texts());
            fx.Read("I would try");

            fx.Visit("firsttown", "FirstArmorMerchant");
            // Answering No leaves defense at 0; the next visit's Yes buys Leather Armor for 7
            // gold, taking 12 down to 5 and defense to 1.
            Answer("No");
            Assert.Equal(0, Game1.Character.Defense);
            fx.Press(Keys.Space);
            Answer("Yes");
            Assert.Equal("Leather Armor", Game1.Character.Armor);
            Assert.Equal(1, Game1.Character.Defense);
            Assert.Equal(5, Game1.Character.Gold);
        }

        [Fact]
        public void InnsRestForTheirCostOrForFreeWhenBroke()
        {
            fx.NewGame();
            Game1.Character.Gold = 5;
            Game1.Character.HP = 3;
            Game1.Character.MP = 1;
            fx.Visit("firsttown", "FirstInn");
            // At 1 gold per stay, 5 gold becomes 4 and HP and MP are refilled to their maximums.
            Assert.Contains("Would you like to stay at my Inn?  It costs 1 gold per stay.", fx.Texts());
            Answer("Yes");
            Assert.Equal(4, Game1.Character.Gold);
            Assert.Equal(Game1.Character.MaxHP, Game1.Character.HP);
            Assert.Equal(Game1.Character.MaxMP, Game1.Character.MP);
            // A stay begins a fade out, and the test waits for the fade back in to finish before
            // talking again.
            Assert.True(Game1.Fade.FadingOut());
            fx.Until(() => Game1.Fade.FadingIn() && Game1.Fade.Complete());

            // With no gold the innkeeper offers a free rest: gold stays 0 and HP is still
            // refilled.
            Game1.Character.Gold = 0;
            Game1.Character.HP = 3;
            fx.Press(Keys.Space);
            Assert.Contains(fx.Texts(), t => t.StartsWith("Wow, you are broke!"));
            Answer("Yes");
            Assert.Equal(0, Game1.Character.Gold);
            Assert.Equal(Game1.Character.MaxHP, Game1.Character.HP);
        }

        [Fact]
        public void WalkingFarEnoughMeetsTheMonstersOfTheZoneOrDungeon()
        {
            fx.NewGame();
            fx.Place("outside1", 300, 3300);
            fx.Player.nextFightDistance = 499; // the farthest a new game sets
            // Two hundred and twenty up presses from (300, 3300) must walk far enough to start a
            // fight, and this zone's monster is a Sludge.
            fx.Press(Keys.Up, 220);
            Assert.NotNull(Game1.CombatMonster);
            Assert.Equal("Sludge", Game1.CombatMonster.Name);
            fx.Until(() => fx.Texts().Contains("You encounter a Sludge!"));
            fx.ToTitle();

            fx.NewGame();
            fx.Place("normalcave", 300, 300);
            fx.Player.nextFightDistance = 499;
            fx.Press(Keys.Down, 220);
            // Inside normalcave the encounter must be one of that dungeon's two monsters.
            Assert.Contains(Game1.CombatMonster.Name, new[] { "Bat Outta Hell", "Sad Ghost" });

            // In a dungeon, a rare monster stays only on a roll of 20 or less.
            foreach (int roll in new[] { 20, 21 })
            {
                fx.NewGame();
                // Fixing Rand's roll lets the test see both sides of the cut-off: 20 keeps Rage
                // the Machine, 21 gives Destructoid.
                fx.Set("Rand", new FixedRandom { Roll = roll });
                fx.Place("lavacave", 300, 1000);
                // A fight distance of 10 is small enough that eight up presses meet a monster.
                fx.Player.nextFightDistance = 10;
                fx.Press(Keys.Up, 8);
                Assert.Equal(roll == 20 ? "Rage the Machine" : "Destructoid", Game1.CombatMonster.Name);
            }
        }

        [Fact]
        public void TheFinalPeopleLeadToTheClosingSceneAndTheTitle()
        {
            fx.NewGame();
            fx.Visit("lavacave", "FinalPerson1");
            Assert.Contains(fx.Texts(), t => t.StartsWith("Thank you for defeating the most powerful monsters"));
            // Talking to the final person sets Final to 1 and stops the music.
            Assert.Equal(1, Game1.Final);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);

            fx.Read("Thank you for defeating");
            fx.Until(() => fx.Menus.Menus.ContainsKey("FinalMenu"), 5);
            fx.Until(() => fx.Texts().Any(t => t.Contains("That is the story")));
            fx.Read("That is the story");
            // After the closing story, play must return to the title, with Final reset to 0 and
            // the menu song active again.
            fx.Until(() => fx.Get<bool>("OnMain"), 10);
            Assert.Equal(0, Game1.Final);
            Assert.Same(fx.Get<Song>("m_menu"), MediaPlayer.Queue.ActiveSong);
        }
    }
}
