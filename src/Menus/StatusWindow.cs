/*
 * Draws the character's level, XP toward the next level, weapon, armor and gold as text lines over
 * the window frame drawn by the base class. Each line sits 32 pixels below the previous one,
 * starting 23 pixels in from the window's top-left.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WindowsGame1.Menus
{
    class StatusWindow : Window
    {
        /// <summary>
        /// These are the left and top text insets in pixels and the line spacing.
        /// </summary>
        static int start = 23;
        static int column1 = 23;
        static int fontHeight = 32;

        public StatusWindow(int x, int y, int width, int height)
            :base(x, y, width, height)
        {
 
        }

        public StatusWindow(int x, int y, int width, int height, Menu super)
            : base(x, y, width, height, super)
        {

        }

       public override void Draw(SpriteBatch spriteBatch, int openAnimation, int closeAnimation)
        {
            if (Hide)
            {
                return;
            }

            base.Draw(spriteBatch, openAnimation, closeAnimation);
            // The base frame uses the real animation values; only the alpha computed below sees
            // zeros.
            openAnimation = 0;
            closeAnimation = 0;

            int animation = Math.Max(openAnimation, closeAnimation);

            float alpha = GetAlpha(openAnimation, closeAnimation);

            Color color = Color.White * alpha;
            Color darkColor = DarkColor * alpha;

            var startX = X + start;
            var startY = Y + column1;

            spriteBatch.DrawString(Game1.font, "Level " + Game1.Character.Level, new Vector2(startX, startY), Color.White);

            startY += fontHeight;
            // NextLevel has keys 1 to 30 only, so a Level outside that range throws
            // KeyNotFoundException here.
            spriteBatch.DrawString(Game1.font, "XP: " + Game1.Character.XP + " / " + Game1.Character.NextLevel[Game1.Character.Level], new Vector2(startX, startY), Color.White);
            
            startY += fontHeight;
            spriteBatch.DrawString(Game1.font, "Weapon: " + Game1.Character.Weapon + " (" + Game1.Character.Attack + ")", new Vector2(startX, startY), Color.White);
            startY += fontHeight;
            spriteBatch.DrawString(Game1.font, "Armor: " + Game1.Character.Armor + " (" + Game1.Character.Defense + ")", new Vector2(startX, startY), Color.White);
            startY += fontHeight;

            spriteBatch.DrawString(Game1.font, "Gold: " + Game1.Character.Gold, new Vector2(startX, startY), Color.White);




        }
    }
}
