/*
 * Runs a closing scene. It counts Stage down from 180 once per Update and draws the non-boss
 * monsters on an arc until a submenu opens. At 0 it starts a red fade with a sound and sets Stage
 * to -1. When Game1.Final is 1 and the fade is complete, it opens a closing dialog and sets Final
 * to 2. It closes itself once that dialog is gone.
 */
#region using

using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using WindowsGame1.World;
using System;

#endregion

namespace WindowsGame1.Menus
{
    class FinalMenu : Menu
    {
        public int Stage = 180;

        public FinalMenu()
        {
            Name = "FinalMenu";
            Focus = true;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (Stage > 0)
            {
                Stage -= 1;
            }

            if (Stage == 0 && !SubMenus.Any())
            {
                Stage = -1;
                Game1.CombatFade.Out(120, Color.Red);
                Game1.s_magic.Play();
            }

            // This check runs before the dialog opens below, so the Update that sets Final to 2
            // does not close the menu. The menu closes only on a later Update, after the dialog's
            // submenu is gone.
            if (Stage < 0 && !SubMenus.Any() && Game1.Final == 2)
            {
                Close();
            }

            if (Stage < 0 && !SubMenus.Any() && Game1.CombatFade.Complete() && Game1.Final == 1)
            {
                OpenSubMenu(new DialogMenu(290, 430, new Dialog(".^S1 . . That is the story of how Monster King came to rule man and monster alike.^PAs a ruler, he was sometimes benign, sometimes vengeful... ^P...but always King.")));
                Game1.Final = 2;
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            if (!SubMenus.Any())
            {
                int i = 0;
                foreach (Monster m in Game1.Monsters.Values)
                {
                    if (m.Boss <= 0)
                    {
                        Vector2 Center = new Vector2(640, 360);
                        Vector2 StartPosition = new Vector2(240, 360);
                        // Each monster is placed 0.2 radians further along the arc than the one
                        // before it.
                        float Interval = i * 0.2f;
                        // For the first monster this is (400, 0) + (640, 140) = (1040, 140),
                        // before the size-based drop below is added.
                        Vector2 ImagePosition = RotateThis(Center, StartPosition, Interval) + new Vector2(640, 140);
                        Color ImageColor = Color.White;
                        Vector2 rotationPoint = new Vector2(m.Image.Width / 2, m.Image.Height / 2);
                        // Shrinks as Stage falls: 0.5 + 0.175 = 0.675 at 180, and 0.5 - 0.035 =
                        // 0.465 at 0.
                        float size = 0.5f - 0.35f * (30 - Stage) / 300f;
                        ImagePosition.Y += 150 * size;

                        spriteBatch.Draw(m.Image, ImagePosition, null, ImageColor, 0f, rotationPoint, size, SpriteEffects.None, 1f);
                        i += 1;
                    }
                }

                Game1.CombatFade.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Works on the difference source - target and the angle. For example, (640, 360) - (240,
        /// 360) = (400, 0) gives (400, 0) at angle 0 and about (392, 79.5) at 0.2.
        /// </summary>
        public Vector2 RotateThis(Vector2 source, Vector2 target, float radians)
        {
            Vector2 center = source - target;
            float X = (float)(center.X * Math.Cos(radians) - center.Y * Math.Sin(radians));
            float Y = (float)(center.X * Math.Sin(radians) - center.Y * Math.Cos(radians));

            return new Vector2(X, Y);
        }
    }
}
