/*
 * Builds the game's menu screens by filling a Menu with windows: option lists for the main and
 * monster menus, dialog windows for how-to-play and general dialogs, and a hand-drawn credits
 * window. Each constructor sets Name and Focus and appends windows to the inherited Windows list.
 * MenuOption carries the shown label, the value a selection hands back, and a Disable flag.
 * MonsterMenu reads the shared Game1 state (CombatMonster, Character, MonsterCount) only while it
 * is being built. The credits window answers Confirm and Cancel alike with a Cancel action and
 * draws its pictures in a second sprite batch pass.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System.Linq;
using WindowsGame1.World;

namespace WindowsGame1.Menus
{
    /// <summary>
    /// Title menu with four options. Each option's value equals its label, so whatever handles the
    /// selection can match on the same text the player sees.
    /// </summary>
    class MainMenu : Menu
    {
        public MainMenu(int x, int y)
        {
            Name = "MainMenu";
            Focus = true;

            List<MenuOption> options = new List<MenuOption>();
            options.Add(new MenuOption("Load Game", "Load Game"));
            options.Add(new MenuOption("New Game", "New Game"));
            options.Add(new MenuOption("Credits", "Credits"));
            options.Add(new MenuOption("Quit", "Quit"));

            OptionWindow window = new OptionWindow(x, y, 270, 175, this);
            window.MenuOptions = options;
            window.Force = true;
            Windows.Add(window);
        }

    }

    /// <summary>
    /// The help text is built as one string and shown in a single 1000 by 600 dialog window. The ^N
    /// tokens stay in the string for Dialog to interpret, and the window pages through the text
    /// until it closes.
    /// </summary>
    class HowToPlayMenu : Menu
    {
        public HowToPlayMenu(int x, int y)
        {
            Name = "HowToPlayMenu";

            string text =
                @"HOW TO PLAY ^N " +
                @"^N- Use the left thumbstick to move around the World. " +
                @"^N- Press Y to bring up the main menu. " +
                @"^N- Press A to make a menu selection, and press B to cancel. " +
                @"^N ^N" +
                    @"Occasionally, you will encounter a monster in your travels: " +
                @"^N- Defeat the monster using various attacks and magic! " +
                @"^N- CAPTURE a monster by getting its HP very low, then using the CAPTURE command!  You can call upon monsters you have caputured to aid you in a fight! " +
                @"^N- If your HP gets low, use a healing spell or potion. " +
                @"^N- Recover all your HP and MP by staying at an inn. " +
                @"^N- Find and purchase new weapons and armor to increase your attack and defense! " +
                @"^N- Experiment with different attacks to find monsters' weaknessnes!";

            DialogWindow window = new DialogWindow(x, y, 1000, 600, this, new Dialog(text));
            Windows.Add(window);

            Focus = true;
        }
    }

    /// <summary>
    /// Lists the captured monsters in cr.Monsters, one option per name, with the name as the value.
    /// The completion caption counts Game1.Character.Monsters rather than cr.
    /// </summary>
    class MonsterMenu : Menu
    {
        public MonsterMenu(int x, int y, Character cr)
        {
            Name = "MonsterMenu";
            Focus = true;

            List<MenuOption> options = new List<MenuOption>();

            // An empty monster list gives an option window with no rows.
            foreach (string monster in cr.Monsters)
            {
                MenuOption option = new MenuOption(monster, monster);
                // Monsters already sent out this fight can't be picked, and outside combat every
                // entry is list-only.
                if (cr.UsedMonsters.Contains(monster) || Game1.CombatMonster == null) option.Disable = true;
                options.Add(option);
            }

            // The option window is 290 wide. The caption below is placed at x + 310, which leaves
            // a 20 pixel gap to its right.
            OptionWindow window = new OptionWindow(x, y, 290, 520, this);
            window.MenuOptions = options;
            Windows.Add(window);

            if (Game1.CombatMonster == null)
            {
                // The completion share is shown only outside combat.
                int count = Game1.Character.Monsters.Count();
                if (count > 0)
                {
                    // For example, 3 captured of 20 gives 0.15, shown as 15. The cast truncates,
                    // so 2 of 3 shows 66. Skipping this when count is 0 avoids dividing 0 by 0.
                    float percent = (float)count / Game1.MonsterCount;
                    count = (int)(percent * 100);
                }
                // When count is 0 the division is skipped, and the caption reads "Captured 0 % of
                // all monsters".
                DialogWindow dialogWindow = new DialogWindow(x + 310, y, 500, 75, this, new Dialog("Captured " + count + " % of all monsters"));
                dialogWindow.Force = true;
                Windows.Add(dialogWindow);
            }
        }
    }

    /// <summary>
    /// Plain data for one row. Name is the label, Value is what choosing the row yields, and
    /// Disable is the flag MonsterMenu sets on entries that are not available right now. No
    /// constructor here sets Subtext or Count, so they stay null unless a caller fills them.
    /// </summary>
    class MenuOption
    {
        public string Name;
        public object Value;
        public string Subtext;
        public string Count;
        public bool Disable;

        public MenuOption(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }

    /// <summary>
    /// Wraps a Dialog the caller has built in one 700 by 225 window and takes focus.
    /// </summary>
    class DialogMenu : Menu
    {
        public DialogMenu(int x, int y, Dialog dialog)
        {
            Name = "DialogMenu";

            DialogWindow window = new DialogWindow(x, y, 700, 225, this, dialog);
            Windows.Add(window);

            Focus = true;
        }

    }

    /// <summary>
    /// Shows the credits as fixed text lines, with five pixel-art pictures on top. It implements
    /// IInputWindow so that its ProcessInput can close it.
    /// </summary>
    class CreditsWindow : Window, IInputWindow
    {
        /// <summary>
        /// start is the left padding, column1 the top padding, and fontHeight the line step for the
        /// text.
        /// </summary>
        static int start = 23, column1 = 23, fontHeight = 32;

        public CreditsWindow(int x, int y, int width, int height)
            : base(x, y, width, height)
        {
        }

        public CreditsWindow(int x, int y, int width, int height, Menu super)
            : base(x, y, width, height, super)
        {
        }

        /// <summary>
        /// Returns at most one action. Any other command, and any direction, yields an empty list,
        /// so the window ignores that input.
        /// </summary>
        public virtual List<MenuAction> ProcessInput(MenuSystem.Direction direction, MenuSystem.Command command)
        {
            List<MenuAction> actions = new List<MenuAction>();

            // Confirm and Cancel both just close the credits screen.
            if (command == MenuSystem.Command.Confirm || command == MenuSystem.Command.Cancel)
                actions.Add(new MenuAction("", null, MenuSystem.Direction.None, MenuSystem.Command.Cancel, null));

            return actions;
        }

        public override void Draw(SpriteBatch spriteBatch, int openAnimation, int closeAnimation)
        {
            // A hidden window draws nothing, not even the frame that base.Draw would add.
            if (Hide) return;

            // The frame is drawn with the caller's real animation values, before they are
            // overwritten below.
            base.Draw(spriteBatch, openAnimation, closeAnimation);

            // Animation values are zeroed, so the alpha below is always computed for a fully open
            // window.
            openAnimation = closeAnimation = 0;
            int peakAnimation = System.Math.Max(openAnimation, closeAnimation);

            float alpha = GetAlpha(openAnimation, closeAnimation);
            Color color = Color.White * alpha;
            Color darkColor = DarkColor * alpha;

            // Text starts 23 pixels in from the window's left and top edges.
            int x = this.X + start;
            int y = this.Y + column1;

            spriteBatch.DrawString(Game1.font, "Monsters and some other pixel art by:", new Vector2(x, y), Color.White);
            // Five lines are left empty so the picture drawn at column1 + fontHeight + 10 fits
            // under the first heading.
            y += fontHeight * 5;

            spriteBatch.DrawString(Game1.font, "Music by:", new Vector2(x, y), Color.White);
            y += fontHeight;
            spriteBatch.DrawString(Game1.font, "     Dana Whitfield", new Vector2(x, y), Color.White);
            y += fontHeight;
            spriteBatch.DrawString(Game1.font, "     (thanks to IndieGameMusic.com)", new Vector2(x, y), Color.White);
            y += fontHeight;
            // Each section ends with two steps of fontHeight, which leaves one empty line before
            // the next heading.
            y += fontHeight;

            spriteBatch.DrawString(Game1.font, "Sound created using:", new Vector2(x, y), Color.White);
            y += fontHeight;
            spriteBatch.DrawString(Game1.font, "     SFXR", new Vector2(x, y), Color.White);
            y += fontHeight;
            y += fontHeight;

            spriteBatch.DrawString(Game1.font, "Programming by:", new Vector2(x, y), Color.White);
            y += fontHeight;
            spriteBatch.DrawString(Game1.font, "     Sam and Alex", new Vector2(x, y), Color.White);
            y += fontHeight;
            y += fontHeight;


            spriteBatch.DrawString(Game1.font, "Testing by:", new Vector2(x, y), Color.White);
            y += fontHeight;
            spriteBatch.DrawString(Game1.font, "     Lee", new Vector2(x, y), Color.White);

            // Draw pictures in a separate spriteBatch.Begin() call with point sampling

            spriteBatch.End();
            // The pictures are scaled 8x, and point sampling keeps the pixel art sharp instead of
            // blurred.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend,
                          SamplerState.PointClamp, null, RasterizerState.CullNone);

            // The four right-hand pictures share the column X + 820 and run down the window at Y +
            // 20, 200, 300 and 450. With the 8F scale, each texture pixel becomes an 8 by 8 block.
            spriteBatch.Draw(Game1.Credits[0],
            new Vector2(X + 820, Y + 20),
            null, Color.White, 0F, Vector2.Zero, 8F, SpriteEffects.None, 1);


            spriteBatch.Draw(Game1.Credits[1],
            new Vector2(X + 820, Y + 200),
            null, Color.White, 0F, Vector2.Zero, 8F, SpriteEffects.None, 1);

            spriteBatch.Draw(Game1.Credits[2],
            new Vector2(X + 820, Y + 300),
            null, Color.White, 0F, Vector2.Zero, 8F, SpriteEffects.None, 1);

            spriteBatch.Draw(Game1.Credits[3],
            new Vector2(X + 820, Y + 450),
            null, Color.White, 0F, Vector2.Zero, 8F, SpriteEffects.None, 1);

            // This picture goes in the left column at Y + 23 + 32 + 10 = Y + 65, inside the gap
            // from Y + 55 to Y + 183 left under the first heading.
            spriteBatch.Draw(Game1.Credits[4],
            new Vector2(X + start, Y + column1 + fontHeight + 10),
            null, Color.White, 0F, Vector2.Zero, 8F, SpriteEffects.None, 1);

            spriteBatch.End();
            // Restores a default Begin, because the caller expects the batch to be open when Draw
            // returns.
            spriteBatch.Begin();
        }
    }

    /// <summary>
    /// Opens the credits in a 1000 by 600 window, the same size as the how-to-play dialog, and
    /// takes focus.
    /// </summary>
    class CreditsMenu : Menu
    {
        public CreditsMenu(int x, int y)
        {
            Name = "CreditsMenu";

            CreditsWindow window = new CreditsWindow(x, y, 1000, 600, this);
            Windows.Add(window);

            Focus = true;
        }

    }
}
