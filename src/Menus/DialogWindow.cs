/*
 * Shows dialog text in a window, reveals it a few characters at a time, and pages through it on
 * confirm or cancel. The constructor that takes a Dialog flattens its text to one line, then
 * splits it into pages of wrapped lines measured with Game1.font, and the inline codes stay in the
 * stored lines. Update moves the line and character cursors forward on a countdown and obeys speed
 * codes. Draw renders the current page up to those cursors and applies color codes. ProcessInput
 * skips the reveal, turns the page or asks to close, and the animate field, shared by all three,
 * is -1 once a page is fully shown.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using WindowsGame1.World;

#endregion

namespace WindowsGame1.Menus
{
    class DialogWindow : Window, IInputWindow
    {
		// Dictionary to list all XNAColors
		public static Dictionary<string, Color> XNAColorCollection = typeof(Color)
		    .GetProperties(BindingFlags.Public | BindingFlags.Static)
		    .Where(prop => (prop.PropertyType) == typeof(Color))
		    .ToDictionary(prop => prop.Name, prop => ((Color)prop.GetValue(null, null )));
		
		/// <summary>
		/// Text color at the start of each page and for the name Default. Color codes with any
		/// other name are looked up in XNAColorCollection, which maps each public static Color
		/// property name to its value.
		/// </summary>
		public static Color DefaultColor = Color.White;
		public static Color DefaultDark = DarkColor;

		// Constants
        private static int start = 23;
        /// <summary>
        /// Pixels between lines, while start is the margin on every side. Lines per page are
        /// (Height - 2 * start) / distance: a height of 200 gives 154 / 32 = 4.
        /// </summary>
        private static int distance = 32;
        private static int defaultAnimationTime = 1;
        private static int defaultCharacterMultiplier = 1;
		
        // Member variables
        private int animationTime = defaultAnimationTime;
        private int characterMultiplier = defaultCharacterMultiplier;
        /// <summary>
        /// Counts Update calls down to the next reveal step; -1 means the current page is fully
        /// shown.
        /// </summary>
        private int animate = defaultAnimationTime;
		
		public Dialog Dialog;

        /// <summary>
        /// Each inner list is one page of wrapped lines, codes included. After the Dialog
        /// constructor runs there is at least one page, because the remainder is added even when it
        /// is empty.
        /// </summary>
        private List<List<string>> Pages = new List<List<string>>();
        /// <summary>
        /// character and line form the reveal cursor within Pages[page].
        /// </summary>
        private int character;
        private int line;
        private int page;
        /// <summary>
        /// When set, the last page produces no close action.
        /// </summary>
        public bool Force;
        protected float arrowAnimation;

        public DialogWindow(int x, int y, int width, int height)
            : base(x, y, width, height)
        {
            // Nothing
        }

        public DialogWindow(int x, int y, int width, int height, Menu super)
            : base(x, y, width, height, super)
        {
            // Nothing
        }

        public DialogWindow(int x, int y, int width, int height, Menu super, Dialog dialog)
            : base(x, y, width, height, super)
        {
            Dialog = dialog;

			int textareawidth = Width - start * 2;
            List<string> Buffer = new List<string>();

            StringBuilder buildTest = new StringBuilder();
            int lastChar = 0;
            int lastSpace = 0;
            string entireContent = Dialog.Text;
            int length = entireContent.Length;
            int max = (Height - start * 2) / distance;
            // Line breaks in the source become spaces, so only ^N and ^P can start new lines.
            entireContent = entireContent.Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ");
            // Recomputed because collapsing each \r\n into one space shortens the text.
            length = entireContent.Length;

            for (int i = 0; i < length; ++i)
            {
                char c = entireContent[i];

                if (c == '^')
                {
                    ++i;
                    c = entireContent[i];
                    if (c == 'N' || c == 'n')
                    {
                        // i is on the code letter, so i - lastChar - 1 ends the line just before
                        // the '^'.
                        Buffer.Add(entireContent.Substring(lastChar, i - lastChar - 1));

                        if (Buffer.Count() >= max)
                        {
                            Pages.Add(Buffer);
                            Buffer = new List<string>();
                        }

                        ++i;
                        while (i < length && entireContent[i] == ' ') ++i;

                        lastSpace = i;
                        lastChar = i;
                        buildTest = new StringBuilder();
                        // Steps back one so that the loop increment lands on the first non-space
                        // character of the next line.
                        --i;
                        continue;
                    }

                    if (c == 'S' || c == 's')
                    {
                        // Only the code letter is skipped here. The speed digit after it is read
                        // as ordinary text on the next pass and stays in the line for Update to
                        // act on.
                        continue;
                    }

                    if (c == 'C' || c == 'c')
                    {
                        //Set color
                        ++i;
                        c = entireContent[i];

                        // The color name runs to a space or to a following '^'. A closing '^' is
                        // stepped over, and the character after it is measured as text.
                        while (c != ' ' && c != '^')
                        {
                            ++i;
                            c = entireContent[i];
                        }

                        if (c == '^')
                        {
                            ++i;
                            c = entireContent[i];
                        }
                    }
                    else if (c == 'P' || c == 'p')
                    {
                        //NEW PAGE CHAR {P/p}
                        Buffer.Add(entireContent.Substring(lastChar, i - lastChar - 1));

                        ++i;
                        while (i < length && entireContent[i] == ' ') ++i;

                        lastSpace = i;
                        lastChar = i;
                        buildTest = new StringBuilder();
                        --i;
                        // Unlike ^N, a page code closes the page however many lines it holds.
                        Pages.Add(Buffer);
                        Buffer = new List<string>();
                        continue;
                    }
                }

                buildTest.Append(c);
                // Width of the text since the current line began.
                int testWidth = (int)Game1.font.MeasureString(buildTest).X;

                if (testWidth > textareawidth)
                {
                    // The line breaks at the last space seen. That space is left out of the line,
                    // but any codes in the span remain. A word wider than the line, with no space
                    // since the line start, breaks before this character instead.
                    bool wordBreak = lastSpace == lastChar && i > lastChar;
                    if (wordBreak) lastSpace = i;
                    Buffer.Add(entireContent.Substring(lastChar, lastSpace - lastChar));

                    if (Buffer.Count() >= max)
                    {
                        Pages.Add(Buffer);
                        Buffer = new List<string>();
                    }

                    // On a normal break the next line starts after the space, and further spaces
                    // are skipped so that no line begins with one.
                    if (!wordBreak) ++lastSpace;
                    while (lastSpace < length && entireContent[lastSpace] == ' ') ++lastSpace;

                    // The loop resumes from the new line start, so characters measured past the
                    // break are scanned again for the next line.
                    i = lastSpace - 1;
                    lastChar = lastSpace;
                    buildTest = new StringBuilder();
                }

                if (c == ' ')
                {
                    lastSpace = i;
                }
            }

            // Whatever follows the last break becomes the last line, even if it is empty, so
            // Pages[page] always has a line to index.
            Buffer.Add(entireContent.Substring(lastChar, length - lastChar));
            Pages.Add(Buffer);
        }

        /// <summary>
        /// Each Confirm or Cancel does exactly one thing. It finishes the reveal of the page if it
        /// is still running, or else moves to the next page and restarts its reveal. On the last
        /// page, unless Force is set, it returns a Cancel action. Any other input returns an empty
        /// list.
        /// </summary>
        public virtual List<MenuAction> ProcessInput(MenuSystem.Direction direction, MenuSystem.Command command)
        {
            List<MenuAction> actions = new List<MenuAction>();

            if (command == MenuSystem.Command.Confirm || command == MenuSystem.Command.Cancel)
            {
                if (animate > -1)
                {
                    animate = -1;
                }
                else if (page < Pages.Count() - 1 )
                {
                    page += 1;
                    line = 0;
                    character = 0;
                    animate = defaultAnimationTime;
                }
                else if (!Force)
                {
                    actions.Add(new MenuAction("", null, MenuSystem.Direction.None, MenuSystem.Command.Cancel, null));
                }
            }

            return actions;
        }

        public bool Complete()
        {
            // True once the current page is fully revealed; turning the page makes it false again.
            return animate == -1;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Cycles from 0 to 30 on every call, even after the reveal has finished.
            arrowAnimation += 1f;
            if (arrowAnimation > 30f) arrowAnimation = 0;

            if (animate == -1) return;

            --animate;

            if (animate == 0)
            {
                // The countdown is reset before the step runs, so a speed code read during this
                // step takes effect only after the current wait runs out.
                animate = animationTime;

                List<string> currentPage = Pages[page];

                // Each step moves characterMultiplier characters forward. For example, ^S0 reveals
                // one character every 15 calls, and ^S5 reveals five characters on every call.
                for (int i = 0; i < characterMultiplier; ++i)
                {
                    ++character;

                    // Running past the end of a line moves to the next line; running past the last
                    // line ends the reveal.
                    if (character >= currentPage[line].Length)
                    {
                        character = 0;
                        ++line;

                        if (line >= currentPage.Count())
                        {
                            animate = -1;
                            break;
                        }
                    }

                    // An empty line ends this step, so no character is read from it.
                    if (currentPage[line].Length == 0)
                    {
                        break;
                    }

                    char c = currentPage[line][character];

                    if (c == '^')
                    {
                        ++character;
                        c = currentPage[line][character];

                        if (c == 'C' || c == 'c')
                        {
                            ++character;
                            c = currentPage[line][character];

                            // Skips the color name, which Draw applies, so the name does not count
                            // as revealed text.
                            while (c != ' ' && c != '^')
                            {
                                ++character;

                                if (character >= currentPage[line].Length)
                                {
                                    break;
                                }

                                c = currentPage[line][character];
                            }

                            if (c == '^' && character < currentPage[line].Length)
                            {
                                ++character;
                                c = currentPage[line][character];
                            }
                        }
                        else if (c == 'S' || c == 's')
                        {
                            ++character;
                            c = currentPage[line][character];

                            switch (c)
                            {
                                case '0':
                                    animationTime = 15;
                                    characterMultiplier = 1;
                                    // Each speed code ends this Update, and the rest of this
                                    // step's characters wait for the next step.
                                    return;
                                case '1':
                                    animationTime = 5;
                                    characterMultiplier = 1;
                                    return;
                                case '2':
                                    animationTime = 1;
                                    characterMultiplier = 1;
                                    return;
                                case '3':
                                    animationTime = 1;
                                    characterMultiplier = 2;
                                    return;
                                case '4':
                                    animationTime = 1;
                                    characterMultiplier = 3;
                                    return;
                                case '5':
                                    animationTime = 1;
                                    characterMultiplier = 5;
                                    return;
                                default:
                                    animationTime = defaultAnimationTime;
                                    characterMultiplier = defaultCharacterMultiplier;
                                    return;
                            }
                        }
                        else
                        {
                            // Any other code skips one more character.
                            ++character;
                        }
                    }
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch, int openAnimation, int closeAnimation)
        {
            base.Draw(spriteBatch, openAnimation, closeAnimation);

            // While the window opens or closes, the text shifts right by twice the larger
            // animation value and fades with alpha.
            int xMove = Math.Max(openAnimation, closeAnimation) * 2;
            float alpha = GetAlpha(openAnimation, closeAnimation);
            Color skinColor = Color.White * alpha;
            Color skinColorDark = DarkColor * alpha;
            float offsetY = Y + start;
            // textColor is not reset per line, so a color code lasts until the next color code or
            // the end of the page.
            Color textColor = DefaultColor * alpha;
            List<string> currentPage = Pages[page];
            int lineIndex = -1;

            foreach (string s in currentPage)
            {
                ++lineIndex;
                float offsetX = X + start;

                // Lines that are already revealed and contain no codes are drawn in one call. All
                // other lines go character by character, so that codes and the reveal cursor take
                // effect.
                if (animate == -1 || line > lineIndex)
                {
                    if (!s.Contains('^'))
                    {
                        spriteBatch.DrawString(Game1.font, s, new Vector2(offsetX + xMove, offsetY), textColor);
                        offsetY += distance;
                        continue;
                    }
                }

                for (int i = 0; i < s.Length; ++i)
                {
                    if (animate > -1)
                    { 
                        // Reaching the cursor ends drawing for the whole page, because later lines
                        // are not revealed yet.
                        if ((line == lineIndex && i >= character) || line < lineIndex) return; // Not ready yet
                    }
                    char c = s[i];

                    bool endLine = false;

                    if (c == '^')
                    {
                        ++i;
                        c = s[i];

                        if (c == 'C' || c == 'c')
                        {
                            ++i;
                            c = s[i];

                            StringBuilder builder = new StringBuilder();

                            while (c != ' ' && c != '^')
                            {
                                builder.Append(c);
                                ++i;

                                if (i >= s.Length)
                                {
                                    // A name that runs to the end of the line leaves no character
                                    // after it to draw.
                                    endLine = true;
                                    break;
                                }

                                c = s[i];
                            }

                            if (c == '^')
                            {
                                ++i;
                                c = s[i];
                            }

                            string color = builder.ToString();
                            
                            if(color == "Default"){
                            	textColor = DefaultColor * alpha;
                            } else {
                            	textColor = XNAColorCollection[color] * alpha;
                            }
                            
                        }
                        else if (c == 'S' || c == 's')
                        {
                            // Speed codes are read only by Update. Here the letter and the digit
                            // after it are both skipped, because the loop increment passes the
                            // digit.
                            ++i;
                            continue;
                        }
                        else
                        {
                            ++i;
                            continue;
                        }
                    }
						
                    if (!endLine)
                    {
                        string word = char.ToString(c);
                        spriteBatch.DrawString(Game1.font, word, new Vector2(offsetX + xMove, offsetY), textColor);
                        // Characters are placed one by one, each moving the pen right by its
                        // measured width.
                        offsetX += Game1.font.MeasureString(word).X;
                    }
                }

                offsetY += distance;
            }
        }
    }
}
