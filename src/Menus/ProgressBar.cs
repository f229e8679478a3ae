/*
 * Draws a horizontal bar from statically held textures, filled in proportion to value over
 * maxValue, in a normal size and a small size that share one layout. The eight texture fields must
 * be assigned before any Draw call. Each bar is built from a background strip, the fill over it,
 * top and bottom border strips, a plain left cap and a mirrored right cap tinted in the bar
 * colour. The overloads without a background colour use a dark grey default.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WindowsGame1.Menus
{
    class ProgressBar
    {
        public static Texture2D Cap, Fill, Horizontal, Background;
        public static Texture2D SmallCap, SmallFill, SmallHorizontal, SmallBackground;

        static Color defaultBackgroundColor = new Color(55, 55, 55);

        public static void Draw(SpriteBatch spriteBatch, int x, int y, int width, Color color, float alpha, float value, float maxValue)
        {
            Draw(spriteBatch, x, y, width, color, defaultBackgroundColor, alpha, value, maxValue);
        }

        public static void Draw(SpriteBatch spriteBatch, int x, int y, int width, Color color, Color backgroundColor, float alpha, float value, float maxValue)
        {
            // A maxValue of 0 gives an empty bar instead of a division by zero.
            float percent = (maxValue == 0 ? 0 : value / maxValue);
            // The fill spans the width between the two caps: width 100 with 4-pixel caps leaves 92
            // pixels, so value 30 of 60 fills 46.
            int fillWidth = (int)((width - Cap.Width * 2) * percent);

            // This keeps any positive value visible: value 1 of 1000 on 92 pixels truncates to 0,
            // then becomes 1.
            if (fillWidth == 0 && value > 0)
                fillWidth = 1;

            // The inner strip is inset by the border height at top and bottom, so the cap
            // texture's height sets the bar's total height.
            spriteBatch.Draw(Background,
                new Rectangle(x + Cap.Width, y + Horizontal.Height, width - Cap.Width * 2, Cap.Height - Horizontal.Height * 2), 
                backgroundColor * alpha);

            spriteBatch.Draw(Fill,
                new Rectangle(x + Cap.Width, y + Horizontal.Height, fillWidth, Cap.Height - Horizontal.Height * 2), 
                color * alpha);

            // The top border and the bottom border, placed on the cap's last Horizontal.Height
            // rows, span only the width between the caps.
            spriteBatch.Draw(Horizontal,
                new Rectangle(x + Cap.Width, y, width - Cap.Width * 2, Horizontal.Height),
                Color.White * alpha);

            spriteBatch.Draw(Horizontal,
                new Rectangle(x + Cap.Width, y + Cap.Height - Horizontal.Height, width - Cap.Width * 2, Horizontal.Height),
                Color.White * alpha);

            spriteBatch.Draw(Cap,
                new Vector2(x, y),
                Color.White * alpha);

            // The right cap reuses the left cap texture flipped horizontally and takes the bar
            // colour, while the left cap stays white.
            spriteBatch.Draw(Cap,
                new Vector2(x + width - Cap.Width, y), null,
                color * alpha, 0F, Vector2.Zero, 1F, SpriteEffects.FlipHorizontally, 1);
        }

        public static void DrawSmall(SpriteBatch spriteBatch, int x, int y, int width, Color color, float alpha, float value, float maxValue)
        {
            DrawSmall(spriteBatch, x, y, width, color, defaultBackgroundColor, alpha, value, maxValue);
        }

        public static void DrawSmall(SpriteBatch spriteBatch, int x, int y, int width, Color color, Color backgroundColor, float alpha, float value, float maxValue)
        {
            float percent = (maxValue == 0 ? 0 : value / maxValue);
            // The layout and minimum fill match Draw but are measured from the small textures.
            int fillWidth = (int)((width - SmallCap.Width * 2) * percent);

            if (fillWidth == 0 && value > 0)
                fillWidth = 1;

            spriteBatch.Draw(SmallBackground,
                new Rectangle(x + SmallCap.Width, y + SmallHorizontal.Height, width - SmallCap.Width * 2, SmallCap.Height - SmallHorizontal.Height * 2),
                backgroundColor * alpha);

            spriteBatch.Draw(SmallFill,
                new Rectangle(x + SmallCap.Width, y + SmallHorizontal.Height, fillWidth, SmallCap.Height - SmallHorizontal.Height * 2),
                color * alpha);

            spriteBatch.Draw(SmallHorizontal,
                new Rectangle(x + SmallCap.Width, y, width - SmallCap.Width * 2, SmallHorizontal.Height),
                Color.White * alpha);

            spriteBatch.Draw(SmallHorizontal,
                new Rectangle(x + SmallCap.Width, y + SmallCap.Height - SmallHorizontal.Height, width - SmallCap.Width * 2, SmallHorizontal.Height),
                Color.White * alpha);

            spriteBatch.Draw(SmallCap,
                new Vector2(x, y),
                Color.White * alpha);

            spriteBatch.Draw(SmallCap,
                new Vector2(x + width - SmallCap.Width, y), null,
                color * alpha, 0F, Vector2.Zero, 1F, SpriteEffects.FlipHorizontally, 1);
        }
    }
}
