/*
 * Builds the pause menu and defines OptionWindow, a scrolling list of MenuOptions drawn with a
 * cursor. Assigning MenuOptions runs calculateOptions, which sets how many rows fit and whether
 * scrolling is on. ProcessInput maps one direction and one command onto MoveUp, MoveDown, PageUp
 * and PageDown, then returns MenuActions that carry the current selection. selection, top and
 * maxDisplay decide which rows Draw shows, while the counters advanced by Update (cursor pulse,
 * arrow pulse and the scroll slide offset) drive its fades and motion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WindowsGame1.Menus
{
    class PauseMenu : Menu
    {
        public PauseMenu(int x, int y)
        {
            Name = "PauseMenu";

            Focus = true;

            List<MenuOption> options = new List<MenuOption>();

            options.Add(new MenuOption("How to Play", "How to Play"));
            options.Add(new MenuOption("Save", "Save"));
            options.Add(new MenuOption("Main Menu", "Main Menu"));
            options.Add(new MenuOption("Quit", "Quit"));

            // The options sit 65 px below the title box; with a height of 175, four 32 px rows
            // fit.
            OptionWindow ow = new OptionWindow(x, y + 65, 270, 175, this);
            ow.MenuOptions = options;
            Windows.Add(ow);

            // Added after the options, so the OptionWindow is Windows[0] here.
            DialogWindow dw = new DialogWindow(x, y, 270, 75, this, new WindowsGame1.World.Dialog("  P A U S E D"));
            dw.Force = true;
            Windows.Add(dw);
        }
    }

    class OptionWindow : Window, IInputWindow
    {
        public List<MenuOption> MenuOptions
        {
            get
            {
                return menuOptions;
            }
            set
            {
                menuOptions = value;

                // Only assignment recalculates the layout; adding to the list in place does not.
                calculateOptions();
            }
        }
        /// <summary>
        /// When true, Cancel produces no action, so the user cannot back out of this window.
        /// </summary>
        public bool Force = false;
        public bool ShowCursor = true;

        private List<MenuOption> menuOptions = new List<MenuOption>();
        /// <summary>
        /// Index into the option list of the highlighted row.
        /// </summary>
        protected int selection = 0;

        protected bool scrolling = true;

        /// <summary>
        /// Index of the first visible row.
        /// </summary>
        protected int top = 0;
        /// <summary>
        /// Padding in pixels between the window edge and the text.
        /// </summary>
        protected static int start = 23;
        /// <summary>
        /// Row height in pixels.
        /// </summary>
        public int distance = 32;

        public bool HighlightSelection = false;
        /// <summary>
        /// Number of visible rows, capped at the option count.
        /// </summary>
        protected int maxDisplay;

        /// <summary>
        /// Counts 0 to 30 and wraps; it drives the pulsing alpha used when SelectAll is on.
        /// </summary>
        protected int cursorAnimation = 0;
        protected float arrowAnimation = 0;
        protected static int scrollSpeed = 5;
        /// <summary>
        /// Pixel offset of the scroll slide: positive after scrolling up, negative after scrolling
        /// down, moved toward zero by scrollSpeed each Update, so a 32 px slide ends after 7
        /// updates.
        /// </summary>
        protected int scrollAnimation = 0;
        protected int startY;

        /// <summary>
        /// Marks every row as selected when drawing.
        /// </summary>
        public bool SelectAll = false;
        
        public static Color HighlightColor = Color.Khaki; 

        public OptionWindow(int x, int y, int width, int height) : base(x, y, width, height) { }

        public OptionWindow(int x, int y, int width, int height, Menu super) : base(x, y, width, height, super) { }

        public void calculateOptions()
        {
            // Height 175 gives (175 - 23) / 32 = 4 rows; Height 105 gives 2.
            maxDisplay = (this.Height - start) / distance;

            if (maxDisplay >= MenuOptions.Count())
            {
                scrolling = false;
                maxDisplay = MenuOptions.Count();
            }
            else
                scrolling = true;

            // An empty list leaves selection at -1.
            if (selection >= MenuOptions.Count())
                selection = MenuOptions.Count() - 1;

            if (selection < top)
                selection = top;
        }

        public void ResetCursor()
        {
            top = 0;
            selection = 0;
        }

        public override void Update(GameTime gameTime)
        {
            // Both pulses repeat every 31 Update calls.
            cursorAnimation ++;

            if (cursorAnimation > 30)
                cursorAnimation = 0;

            arrowAnimation ++;

            if (arrowAnimation > 30)
                arrowAnimation = 0;

            if (scrollAnimation > 0)
            {
                scrollAnimation -= scrollSpeed;

                if (scrollAnimation < 0)
                    scrollAnimation = 0;
            }
            else if (scrollAnimation < 0)
            {
                scrollAnimation += scrollSpeed;

                if (scrollAnimation > 0)
                    scrollAnimation = 0;
            }
        }

        public virtual List<MenuAction> ProcessInput(MenuSystem.Direction direction, MenuSystem.Command command)
        {
            List<MenuAction> actions = new List<MenuAction>();

            // The direction and the command are checked separately, so one call can both move and
            // confirm, and the returned action carries the selection after the move.
            if (direction == MenuSystem.Direction.Up)
                MoveUp();

            if (direction == MenuSystem.Direction.Down)
                MoveDown();

            if (command == MenuSystem.Command.PageUp)
                PageUp();

            if (command == MenuSystem.Command.PageDown)
                PageDown();

            if (command == MenuSystem.Command.Confirm)
            {
                // The click sound plays only when there is no CombatMonster.
                actions.Add(new MenuAction("", null, MenuSystem.Direction.None, command, CurrentSelection()));

                if (Game1.CombatMonster == null)
                    Game1.s_blip2.Play();
            }

            if (command == MenuSystem.Command.Cancel && Force == false)
            {
                actions.Add(new MenuAction("", null, MenuSystem.Direction.None, command, CurrentSelection()));

                if (Game1.CombatMonster == null)
                    Game1.s_blip1.Play();
            }

            return actions;
        }

        public void MoveUp()
        {
            // Wraps from the first row to the last.
            selection--;

            if (selection < 0)
                selection = MenuOptions.Count() - 1;

            // Scrolls just far enough to show the new row and starts a downward slide of one row
            // height.
            if (scrolling && top > selection)
            {
                top = selection;
                scrollAnimation = distance;
            }

            // After a wrap to the end, the last page is shown: 10 options and 4 rows give top 6.
            if (scrolling && selection == MenuOptions.Count() - 1)
            {
                top = MenuOptions.Count() - maxDisplay;
                scrollAnimation = distance;
            }

            cursorAnimation = 15;
            Game1.s_blip1.Play();
        }

        public void MoveDown()
        {
            selection++;

            if (selection >= MenuOptions.Count())
                selection = 0;

            // With 4 rows, top 0 and selection moving from 3 to 4, the test gives 5 > 4, so top
            // becomes 1.
            if (scrolling && (selection - top + 1) > maxDisplay)
            {
                top = selection - maxDisplay + 1;
                scrollAnimation = distance * -1;
            }

            // A wrap back to the first row jumps to the first page.
            if (scrolling && selection == 0)
            {
                top = 0;
                scrollAnimation = distance * -1;
            }

            cursorAnimation = 15;
            Game1.s_blip1.Play();
        }

        public virtual void PageUp()
        {
            if (scrolling == false)
                return;

            // The cursor keeps its row on screen: top 6 and selection 8 give offset 2, so paging
            // up gives top 2 and selection 4.
            int position = selection - top;

            top -= maxDisplay;

            if (top < 0)
                top = 0;

            selection = top + position;
        }

        public void PageDown()
        {
            if (scrolling == false)
                return;

            int position = selection - top;

            top += maxDisplay;

            // With 10 options, 4 rows, top 4 and selection 5, top becomes 8, is pulled back to 6,
            // and selection becomes 7.
            if (top + maxDisplay > MenuOptions.Count())
                top = MenuOptions.Count() - maxDisplay;

            selection = top + position;
        }

        public MenuOption CurrentSelection()
        {
            // Returns null for an empty list.
            if (this.menuOptions.Count() < 1)
                return null;

            // A selection past the end returns the last option without changing selection.
            if (selection >= this.menuOptions.Count())
                return MenuOptions[MenuOptions.Count() - 1];

            if (selection < 0)
                selection = 0;

            return MenuOptions[selection];
        }

        public override void Draw(SpriteBatch spriteBatch, int openAnimation, int closeAnimation)
        {   
            base.Draw(spriteBatch, openAnimation, closeAnimation);

            if (Hide)
                return;

            // The open and close values are zeroed after base.Draw, so extra is always 0 and the
            // text ignores those animations.
            openAnimation = 0;
            closeAnimation = 0;

            int max = Math.Max(openAnimation, closeAnimation);
            int extra = max * 2;

            float alpha = GetAlpha(openAnimation, closeAnimation);

            Color full = Color.White * alpha;

            Color dull = Window.DarkColor * alpha;

            // Fade factor for rows leaving or entering at the top: scrollAnimation -32 gives 0.5
            // and -16 gives 0.
            float topAlpha = (scrollAnimation < 0 ? scrollAnimation * -1 : distance - scrollAnimation);
            topAlpha = (topAlpha - distance / 2) / distance;

            // Fade factor for the bottom edge: a positive offset of 32 gives 0.5; a negative
            // offset goes from -1 at -32 to 1 at 0.
            float bottomAlpha = (scrollAnimation > 0 ? (Math.Abs(scrollAnimation) - distance / 2) / (float)distance : (distance - Math.Abs(scrollAnimation) - distance / 2) / ((float)distance / 2));

            // During a downward slide, the row that just left the top is drawn one row higher and
            // slides out.
            if (scrollAnimation < 0 && top > 0)
                spriteBatch.DrawString(Game1.font, MenuOptions[top - 1].Name, new Vector2(rect.X + extra + start, rect.Y + start - distance - scrollAnimation), full * topAlpha);

            int i = 0;
            for (int index = top; index < top + maxDisplay; index++)
            {
                if (index >= MenuOptions.Count())
                    break;

                Color color = full;
                
                // Disabled rows are dulled, but a highlight set below overrides that.
                if (MenuOptions[index].Disable == true)
                    color = dull;

                if (HighlightSelection)
                    if (index == selection || SelectAll)
                        color = HighlightColor * alpha;

                Color otherColor = dull;

                // The first row fades in during an upward slide, and the last row fades in during
                // a downward slide.
                if (scrollAnimation > 0 && index == top)
                {
                    color *= topAlpha;
                    otherColor *= topAlpha;
                }
                else if (scrollAnimation < 0 && index == top + maxDisplay - 1)
                {
                    color *= bottomAlpha;
                    otherColor *= bottomAlpha;
                }

                // Counts are right-aligned against the right padding by using their measured width
                // as the origin.
                if(MenuOptions[index].Count != null)
                {
                    float endX = Game1.font.MeasureString(MenuOptions[index].Count).X;

                    spriteBatch.DrawString(Game1.font, MenuOptions[index].Count, new Vector2(rect.X + extra + Width - start, rect.Y + start + i * distance - scrollAnimation), color, 0, new Vector2(endX, 0), 1, SpriteEffects.None, 1);
                }

                spriteBatch.DrawString(Game1.font, MenuOptions[index].Name, new Vector2(rect.X + extra + start, rect.Y + start + startY + i * distance - scrollAnimation), color);
                
                // Subtext follows the name directly, in the dull colour.
                if (MenuOptions[index].Subtext != null)
                {
                    float xOffset = Game1.font.MeasureString(MenuOptions[index].Name).X;

                    spriteBatch.DrawString(Game1.font, MenuOptions[index].Subtext, new Vector2(rect.X + extra + start + xOffset, rect.Y + start + i * distance - scrollAnimation), otherColor);
                }

                if (ShowCursor)
                {
                    if (index == selection || SelectAll)
                    {
                        int animate = 0;
                        Color cursorColor = Color.White;

                        if (this.SuperMenu.Focus)
                        {
                            animate = cursorAnimation;

                            if (animate > 15)
                                animate = 30 - animate;
                        }
                        else
                            cursorColor = Color.LightGray;

                        // Values 0 to 19 map to 33 down to 21 and values 20 to 30 stay as they
                        // are, so the cursor alpha pulses between 0.5 and 0.825.
                        if (SelectAll)
                        {
                            float temp = cursorAnimation;
                            if (temp < 7)
                                temp = 7;

                            if (temp < 20)
                                temp = 40 - temp;

                            cursorColor *= temp / 40;
                        }

                        cursorColor *= alpha;

                        // The cursor Y ignores scrollAnimation, so it stays still while the text
                        // slides.
                        spriteBatch.Draw(Window.Cursor, new Vector2(rect.X + extra - start - 3 + 6, rect.Y + startY + 8 + i * distance), cursorColor);
                    }
                }

                i++;
            }

            if (scrolling)
            {
                // During an upward slide, the row that just left the bottom is drawn below the
                // last row and fades out.
                if (scrollAnimation > 0 && top + maxDisplay < MenuOptions.Count())
                    spriteBatch.DrawString(Game1.font, MenuOptions[top + maxDisplay].Name, new Vector2(rect.X + extra + start, rect.Y + start + i * distance - scrollAnimation), full * bottomAlpha);

                float temp = arrowAnimation;
                if (temp < 7)
                    temp = 7;

                if (temp < 20)
                    temp = 40 - temp;

                float arrowAlpha = temp / 40;

                // The down arrow shows only when rows remain below and the parent menu has focus;
                // it overlaps the bottom edge by two thirds of its height.
                if (MenuOptions.Count() > top + maxDisplay && this.SuperMenu.Focus)
                    spriteBatch.Draw(Window.Arrow, new Vector2(X + extra + ((Width / 2) - (Window.Arrow.Width / 2)), Y + Height - (Window.Arrow.Height / 3 * 2)), Color.White * arrowAlpha);

                // The up arrow is the same texture flipped vertically and shows once the list has
                // scrolled past its first row.
                if (top != 0 && this.SuperMenu.Focus)
                    spriteBatch.Draw(Window.Arrow, new Vector2(X + extra + ((Width / 2) - (Window.Arrow.Width / 2)), Y - Window.Arrow.Height / 3), null, Color.White * arrowAlpha, 0, Vector2.Zero, 1, SpriteEffects.FlipVertically, 1);
            }
        }
    }
}
