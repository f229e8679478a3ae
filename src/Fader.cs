/*
 * Fades the screen to or from a solid color by drawing the shared Full texture tinted at opacity
 * timer / time. Out starts timer at 1 and counts up toward time, and In starts it at time - 1 and
 * counts down toward 0. Update moves one step per call, and Complete turns true at either end.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WindowsGame1
{
    public class Fader
    {
        int direction, timer, time;
        Color color;

        static Color DefaultColor = Color.Black;
        public static Texture2D Full;

        public void Out(int time)
        {
            color = DefaultColor;
            this.time = time;
            timer = 1;
            direction = 1;
        }

        public void In(int time)
        {
            color = DefaultColor;
            this.time = time;
            timer = time - 1;
            direction = -1;
        }

        public void Out(int time, Color color)
        {
            Out(time);
            this.color = color;
        }

        public void In(int time, Color color)
        {
            In(time);
            this.color = color;
        }

        public void Update(GameTime gameTime)
        {
            // Stepping stops at both 0 and time, so a finished fade keeps its last opacity on
            // every later Draw.
            if (timer != 0 && timer != time)
            {
                timer += direction;
            }
        }

        public bool Complete()
        {
            return timer == 0 || timer == time;
        }

        public bool FadingIn()
        {
            return direction == -1;
        }

        public bool FadingOut()
        {
            return direction == 1;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // For example, time 60 and timer 15 give color * 0.25. Full is assigned in
            // MenuSystem.LoadContent, which must run before the first Draw.
            spriteBatch.Draw(Full, Vector2.Zero, color * ((float)timer / time));
        }
    }
}
