/*
 * Draws a bordered, semi-transparent panel from shared static textures and supplies the fade value
 * that menus and subclasses use. Draw stretches the background over the rectangle and stretches
 * edge strips between the corners. It then stamps one corner texture, mirrored, into all four
 * corners, and tints the border by highlight and by the character's HP. DrawY draws the same frame
 * sliding vertically with the animation and tints every piece. Menu passes its animation counters
 * into Draw, and subclasses call base.Draw before adding their own contents.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace WindowsGame1.Menus
{
    class Window
    {
        public static Color DarkColor = new Color(163, 163, 163);
        public static Color Warningcolor = new Color(255, 130, 149);
        /// <summary>
        /// Draw and DrawY read these textures, Corner's size among them, without null checks, so
        /// all must be assigned before any window is drawn.
        /// </summary>
        public static Texture2D Background50;
        public static Texture2D HorizontalBorder;
        public static Texture2D VerticalBorder;
        public static Texture2D Corner;
        public static Texture2D Cursor;
        public static Texture2D Arrow;
        public static Texture2D Underline;
        public static Texture2D ChangeArrow;

        public Menu SuperMenu;

        public int X { get { return rect.X; } set { rect.X = value; } }
        public int Y { get { return rect.Y; } set { rect.Y = value; } }
        public int Width { get { return rect.Width; } set { rect.Width = value; } }
        public int Height { get { return rect.Height; } set { rect.Height = value; } }

        public Rectangle rect;

        public bool Highlight;

        public bool Animate;

        public bool Hide;

        /// <summary>
        /// -1 means no override; any other value replaces the computed fade alpha in Draw.
        /// </summary>
        public float Alpha = -1;

        public Window(int x, int y, int width, int height)
        {
            rect = new Rectangle(x, y, width, height);
        }

        public Window(int x, int y, int width, int height, Menu super)
        {
            rect = new Rectangle(x, y, width, height);

            SuperMenu = super;
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(SpriteBatch spriteBatch, int openAnimation, int closeAnimation)
        {
            if (Hide)
                return;
			
            // Zeroing both counters makes step 0 and GetAlpha return 1. Draw therefore ignores the
            // menu's animation and draws at full opacity, unless Alpha overrides it.
            openAnimation = 0; closeAnimation = 0;
            int step = Math.Max(openAnimation, closeAnimation) * 2;


            float alpha = GetAlpha(openAnimation, closeAnimation);
            if (Alpha != -1) alpha = Alpha;
            
            Color texColor = Color.White * alpha;


            Color borderColor = Highlight ? Color.LightGreen * alpha : Color.White * alpha;

            // Later checks overwrite earlier ones. HP at or below zero gives red. Otherwise HP
            // under a quarter of MaxHP gives the warning colour. Otherwise the border is highlight
            // green or white. With MaxHP 100, HP 24 shows the warning but HP 25 does not, because
            // the comparison is strict.
            if (Game1.Character.HP < Game1.Character.MaxHP * 0.25)
            {
                borderColor = Warningcolor * alpha;
            }
            if ( Game1.Character.HP <= 0 )
            {
                borderColor = Color.Red * alpha;
            }

            spriteBatch.Draw(Background50, new Rectangle(rect.X + step, rect.Y, rect.Width, rect.Height), texColor);

            // Each edge strip starts one corner width in and is shortened by two corner widths, so
            // it meets the corners without overlapping them. The vertical strips use the corner
            // height the same way.
            spriteBatch.Draw(HorizontalBorder, new Rectangle(rect.X + step + Corner.Width, rect.Y, rect.Width - Corner.Width * 2, HorizontalBorder.Height), borderColor);
            spriteBatch.Draw(HorizontalBorder, new Rectangle(rect.X + step + Corner.Width, rect.Y + rect.Height - HorizontalBorder.Height, rect.Width - Corner.Width * 2, HorizontalBorder.Height), borderColor);

            spriteBatch.Draw(VerticalBorder, new Rectangle(rect.X + step, rect.Y + Corner.Height, VerticalBorder.Width, rect.Height - Corner.Height * 2), borderColor);
            spriteBatch.Draw(VerticalBorder, new Rectangle(rect.X + step + rect.Width - VerticalBorder.Width, rect.Y + Corner.Height, VerticalBorder.Width, rect.Height - Corner.Height * 2), borderColor);

            spriteBatch.Draw(Corner, new Vector2(rect.X + step, rect.Y), borderColor);
            // The corner drawn unflipped at the top left is mirrored horizontally, vertically or
            // both for the other three corners, with origin zero, scale 1 and layer depth 1.
            spriteBatch.Draw(Corner, new Vector2(rect.X + step + rect.Width - Corner.Width, rect.Y), null, borderColor, 0, new Vector2(0, 0), 1, SpriteEffects.FlipHorizontally, 1);
            spriteBatch.Draw(Corner, new Vector2(rect.X + step, rect.Y + rect.Height - Corner.Height), null, borderColor, 0, new Vector2(0, 0), 1, SpriteEffects.FlipVertically, 1);
            spriteBatch.Draw(Corner, new Vector2(rect.X + step + rect.Width - Corner.Width, rect.Y + rect.Height - Corner.Height), null, borderColor, 0, new Vector2(0, 0), 1, SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically, 1);
        }

        /// <summary>
        /// The open count takes precedence. With animationTicks 10, openAnimation 3 gives 0.7,
        /// rising to 1 as it counts down, and closeAnimation 3 gives 0.7, falling to 0 at 10. A
        /// counter of 0 or -1 gives 1, and the division only happens when a counter is positive.
        /// </summary>
        public static float GetAlpha(int openAnimation, int closeAnimation)
        {
            if (openAnimation > 0)
            {
                return ((float) Menu.animationTicks - openAnimation)/Menu.animationTicks;
            }
            if (closeAnimation > 0)
            {
                return ((float) Menu.animationTicks - closeAnimation)/Menu.animationTicks;
            }
            return 1;
        }

        /// <summary>
        /// Unlike Draw, this uses the counters as passed. step is twice the larger counter, and the
        /// whole frame is raised by it; for example, openAnimation 5 draws it 10 pixels above rect.
        /// There is no Hide check, Alpha override or highlight. Below a quarter of MaxHP, the
        /// background, edges and corners all take the warning tint.
        /// </summary>
        public virtual void DrawY(SpriteBatch spriteBatch, int openAnimation, int closeAnimation)
        {
            int step = Math.Max(openAnimation, closeAnimation) * 2;

            float alpha = GetAlpha(openAnimation, closeAnimation);

            Color texColor = Color.White * alpha;

            if (Game1.Character.HP < Game1.Character.MaxHP * 0.25)
            {
                texColor = Warningcolor * alpha;
            }
            spriteBatch.Draw(Background50, new Rectangle(rect.X, rect.Y - step, rect.Width, rect.Height), texColor);

            spriteBatch.Draw(HorizontalBorder, new Rectangle(rect.X + Corner.Width, rect.Y - step, rect.Width - Corner.Width * 2, HorizontalBorder.Height), texColor);
            spriteBatch.Draw(HorizontalBorder, new Rectangle(rect.X + Corner.Width, rect.Y - step + rect.Height - HorizontalBorder.Height, rect.Width - Corner.Width * 2, HorizontalBorder.Height), texColor);

            spriteBatch.Draw(VerticalBorder, new Rectangle(rect.X, rect.Y - step + Corner.Height, VerticalBorder.Width, rect.Height - Corner.Height * 2), texColor);
            spriteBatch.Draw(VerticalBorder, new Rectangle(rect.X + rect.Width - VerticalBorder.Width, rect.Y - step + Corner.Height, VerticalBorder.Width, rect.Height - Corner.Height * 2), texColor);

            spriteBatch.Draw(Corner, new Vector2(rect.X, rect.Y - step), texColor);
            spriteBatch.Draw(Corner, new Vector2(rect.X + rect.Width - Corner.Width, rect.Y - step), null, texColor, 0, new Vector2(0, 0), 1, SpriteEffects.FlipHorizontally, 1);
            spriteBatch.Draw(Corner, new Vector2(rect.X, rect.Y - step + rect.Height - Corner.Height), null, texColor, 0, new Vector2(0, 0), 1, SpriteEffects.FlipVertically, 1);
            spriteBatch.Draw(Corner, new Vector2(rect.X + rect.Width - Corner.Width, rect.Y - step + rect.Height - Corner.Height), null, texColor, 0, new Vector2(0, 0), 1, SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically, 1);

        }
    }
}
