/*
 * Draws the shared window frame and then, unless the window is hidden, three text groups read from
 * Game1.Character: an HP label above its current and maximum values, an MP label above its values,
 * and the potion count. Each line moves down by fontHeight, with an extra half line before each
 * new group.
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
    class CombatStatusWindow : Window
    {
        public CombatStatusWindow(int x, int y, int width, int height)
            : base(x, y, width, height)
        {
        }

        public CombatStatusWindow(int x, int y, int width, int height, Menu super)
            : base(x, y, width, height, super)
        {
        }

        public override void Draw(SpriteBatch spriteBatch, int openAnimation, int closeAnimation)
        {
            base.Draw(spriteBatch, openAnimation, closeAnimation);
            


            // The early return for a hidden window in base.Draw only leaves that method, so the
            // text needs its own check here.
            if (Hide)
                return;
            
            // With both counters zeroed, the text always sits at its resting place and never moves
            // with the menu's open or close animation.
            openAnimation = 0; closeAnimation = 0;

            int step = Math.Max(openAnimation, closeAnimation) * 2;

            float alpha = GetAlpha(openAnimation, closeAnimation);
            Color color = Color.White * alpha;
            Color darkerColor = DarkColor * alpha;


            // With the default offsets, the five lines start 23, 55, 103, 135 and 183 pixels below
            // the window's top edge and 23 pixels in from its left edge.
            int startX = X + start;
            int startY = Y + column1;

            spriteBatch.DrawString(Game1.font, "HP: ", new Vector2(startX,startY), Color.LightPink);

            startY += fontHeight;

            spriteBatch.DrawString(Game1.font, Game1.Character.HP + " / " + Game1.Character.MaxHP, new Vector2(startX, startY), Color.White);
            


            startY += fontHeight + fontHeight / 2;

            spriteBatch.DrawString(Game1.font, "MP: ", new Vector2(startX,startY), Color.LightBlue);

            startY += fontHeight;

            spriteBatch.DrawString(Game1.font, Game1.Character.MP + " / " + Game1.Character.MaxMP, new Vector2(startX, startY), Color.White);

            startY += fontHeight + fontHeight / 2;

            spriteBatch.DrawString(Game1.font, "Potions: " + Game1.Character.Potions, new Vector2(startX, startY), Color.White);
        }

        private static int start = 23;
		
		private static int column1 = 23;
        
		/// <summary>
		/// The line step for each text row; half of it is added again between groups.
		/// </summary>
		private static int fontHeight = 32;
    }
}
