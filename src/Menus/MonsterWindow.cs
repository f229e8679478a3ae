/*
 * Draws the combat monster's sprite centred in a window, on top of the base window, with its tint,
 * fade, offset and scale taken from the global combat state and animation counter. Nothing is
 * drawn once combat is won or at level up. A damaging player action flashes it red, a capture that
 * brings HP to 0 lowers and fades it, and a monster action enlarges it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WindowsGame1.Menus
{
    class MonsterWindow : Window
    {
        /// <summary>
        /// Draw reads its Image and HP with no null check, so it must be set before drawing; only
        /// the third constructor assigns it.
        /// </summary>
        public Monster CombatMonster;

        public MonsterWindow(int x, int y, int width, int height)
            : base(x, y, width, height)
        {
        }

        public MonsterWindow(int x, int y, int width, int height, Menu super)
            : base(x, y, width, height, super)
        {
        }

        public MonsterWindow(int x, int y, int width, int height, Menu super, Monster cm)
            : base(x, y, width, height, super)
        {
            CombatMonster = cm;
        }

        public override void Draw(SpriteBatch spriteBatch, int openAnimation, int closeAnimation)
        {
            base.Draw(spriteBatch, openAnimation, closeAnimation);

            if (Game1.CombatStatus == Game1.CombatMode.Win ||
                Game1.CombatStatus == Game1.CombatMode.LevelUp) return;

            Color monsterColor = Color.White;
            Vector2 monsterPosition = new Vector2(X + Width / 2, Y + Height / 2);
            // The origin is the image centre, so the sprite sits on the window centre and scaling
            // grows it evenly around that point.
            Vector2 monsterOrigin = new Vector2(CombatMonster.Image.Width / 2, CombatMonster.Image.Height / 2);
            float size = 1;

            if (Game1.CombatStatus == Game1.CombatMode.Action && Game1.CombatAnimation > 0)
            {
                // Progress runs from 0 at counter 30 to 1 at counter 0; anything outside that
                // range, such as counter 40 giving -0.33, is forced to 1.
                float animation = (30 - Game1.CombatAnimation) / 30F;
                if (animation < 0 || animation > 1) animation = 1;

                if (Game1.PlayerAction.Damage > 0)
                {
                    // Green and blue follow the progress, so the sprite starts pure red and
                    // returns to white.
                    monsterColor = new Color(1, animation, animation);
                }
                else if (Game1.PlayerAction.Name == "Capture" && CombatMonster.HP == 0)
                {
                    monsterPosition.Y += (30 - Game1.CombatAnimation);
                    monsterColor = Color.White * (1 - animation);
                }
            }

            if (Game1.CombatStatus == Game1.CombatMode.MonsterAction && Game1.CombatAnimation > 0)
            {
                // At counter 30 the scale is 1.15, and it shrinks back to 1 as the counter reaches
                // 0.
                size += Game1.CombatAnimation / 30F * .15F;
            }

            // The Action animation above already lowers and fades a captured monster; after it,
            // this keeps the monster faded out and lowered.
            if (!(Game1.CombatStatus == Game1.CombatMode.Action && Game1.CombatAnimation > 0) &&
                Game1.PlayerAction != null && Game1.PlayerAction.Name == "Capture" && CombatMonster.HP == 0)
            {
                // Once the counter is 0, progress is 1, so the sprite stays fully transparent and
                // 30 pixels lower.
                float animation = (30 - Game1.CombatAnimation) / 30F;
                if (animation < 0 || animation > 1) animation = 1;

                monsterPosition.Y += (30 - Game1.CombatAnimation);
                monsterColor = Color.White * (1 - animation);
            }

            spriteBatch.Draw(CombatMonster.Image,
                monsterPosition,
                null,
                monsterColor,
                0F,
                monsterOrigin,
                size, SpriteEffects.None, 1);
        }
    }
}
