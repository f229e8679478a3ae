/*
 * Turns gamepad and keyboard state from the previous and current frame into a single direction and
 * a single command each frame. It passes them to every open menu and collects the actions those
 * menus return. LoadContent must run first, because it fills the static textures that Window,
 * ProgressBar and Fader draw with. Update also drops menus that report themselves closed. It
 * handles Cancel by closing a menu that is not forced, rather than passing Cancel on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WindowsGame1.Menus
{
    class MenuSystem
    {
        public enum Direction
        {
            None,
            Up,
            Down,
            Left,
            Right
        }

        public enum Command
        {
            None,
            Move,
            Confirm,
            Cancel,
            PageUp,
            PageDown,
            TriggerDown,
            TriggerUp
        }

        /// <summary>
        /// Keyed by menu name; Update removes closed menus by menu.Name, so each key has to match
        /// its menu's Name.
        /// </summary>
        public Dictionary<string, Menu> Menus = new Dictionary<string, Menu>();
        /// <summary>
        /// Both cooldowns count frames down to 0. cooldownReset (30) is the delay before a held
        /// input starts to repeat, and cooldownScroll (6) is the gap between repeats.
        /// </summary>
        int stickCooldown = 0;
        int dpadCooldown = 0;
        static int cooldownReset = 30, cooldownScroll = 6;

        public bool HasMenus()
        {
            // The null check covers Menus being set to null from outside, since the field is
            // public.
            return Menus != null && Menus.Any();
        }

        public void Clear()
        {
            // Replaces the dictionary without calling Close on the old menus.
            Menus = new Dictionary<string, Menu>();
        }

        /// <summary>
        /// These static textures are shared by every Window, ProgressBar and Fader, so this has to
        /// run before any of them draws.
        /// </summary>
        public void LoadContent(ContentManager Content)
        {
            Window.Cursor = Content.Load<Texture2D>("Graphics/Menu/Cursor");
            Window.Background50 = Content.Load<Texture2D>("Graphics/Menu/Background50");
            Window.HorizontalBorder = Content.Load<Texture2D>("Graphics/Menu/HorizontalBorder");
            Window.VerticalBorder = Content.Load<Texture2D>("Graphics/Menu/VerticalBorder");
            Window.Corner = Content.Load<Texture2D>("Graphics/Menu/Corner");
            Window.Arrow = Content.Load<Texture2D>("Graphics/Menu/Arrow");
            Window.Underline = Content.Load<Texture2D>("Graphics/Menu/Underline");
            Window.ChangeArrow = Content.Load<Texture2D>("Graphics/Menu/ChangeArrow");

            ProgressBar.Cap = Content.Load<Texture2D>("Graphics/Menu/ProgressBarCap");
            ProgressBar.Horizontal = Content.Load<Texture2D>("Graphics/Menu/ProgressBarHorizontal");
            ProgressBar.Fill = Content.Load<Texture2D>("Graphics/Menu/ProgressBarFill");
            ProgressBar.Background = Content.Load<Texture2D>("Graphics/Menu/ProgressBarBackground");

            ProgressBar.SmallCap = Content.Load<Texture2D>("Graphics/Menu/ProgressBarCapSmall");
            ProgressBar.SmallHorizontal = Content.Load<Texture2D>("Graphics/Menu/ProgressBarHorizontalSmall");
            ProgressBar.SmallFill = Content.Load<Texture2D>("Graphics/Menu/ProgressBarFillSmall");
            ProgressBar.SmallBackground = Content.Load<Texture2D>("Graphics/Menu/ProgressBarBackgroundSmall");

            Fader.Full = Content.Load<Texture2D>("Graphics/Menu/FullWhite");
        }

        /// <summary>
        /// pg and cg are the previous and current gamepad states, and pk and ck the keyboard
        /// states. Returns null, not an empty list, when no menu produced an action.
        /// </summary>
        public List<MenuAction> Update(GameTime gameTime, GamePadState pg, GamePadState cg, KeyboardState pk, KeyboardState ck)
        {
            List<MenuAction> actions = new List<MenuAction>();
            Direction direction = Direction.None;
            Command command = Command.None;

            // Ticking down first means a cooldown set further down this frame keeps its full value
            // until the next call.
            if (stickCooldown > 0)
            {
                stickCooldown--;
            }

            if (dpadCooldown > 0)
            {
                dpadCooldown--;
            }

            // While the stick rests inside the 0.5 dead zone on both axes, the full initial delay
            // is re-armed. Example: after a neutral frame the cooldown is 30, and the first tilted
            // frame decrements it to 29 and emits Up on the edge. It reaches 0 after 29 more held
            // frames, then repeats every 6 frames.
            if (Math.Abs(cg.ThumbSticks.Left.Y) < .5f && Math.Abs(cg.ThumbSticks.Left.X) < .5f)
            {
                stickCooldown = cooldownReset;
            }
            // A direction fires on the frame the stick crosses 0.5, or while held once the
            // cooldown hits 0. Later checks overwrite earlier ones, so on a diagonal the X axis
            // wins over Y.
            if (cg.ThumbSticks.Left.Y > .5f && (pg.ThumbSticks.Left.Y < .5f || stickCooldown == 0))
            {
                direction = Direction.Up;
                // Only a repeat resets the cooldown to the scroll gap; on the first crossing it is
                // still counting down the initial delay.
                if (stickCooldown <= 0)
                {
                    stickCooldown = cooldownScroll;
                }
            }
            if (cg.ThumbSticks.Left.Y < -.5f && (pg.ThumbSticks.Left.Y > -.5f || stickCooldown == 0))
            {
                direction = Direction.Down;
                if (stickCooldown <= 0)
                {
                    stickCooldown = cooldownScroll;
                }
            }
            if (cg.ThumbSticks.Left.X > .5f && (pg.ThumbSticks.Left.X < .5f || stickCooldown == 0))
            {
                direction = Direction.Right;
                if (stickCooldown <= 0)
                {
                    stickCooldown = cooldownScroll;
                }
            }
            if (cg.ThumbSticks.Left.X < -.5f && (pg.ThumbSticks.Left.X > -.5f || stickCooldown == 0))
            {
                direction = Direction.Left;
                if (stickCooldown <= 0)
                {
                    stickCooldown = cooldownScroll;
                }
            }

            // Releasing every D-pad direction re-arms the full initial delay for the D-pad.
            if (cg.IsButtonUp(Buttons.DPadLeft) && cg.IsButtonUp(Buttons.DPadRight) && cg.IsButtonUp(Buttons.DPadDown) && cg.IsButtonUp(Buttons.DPadUp))
            {
                dpadCooldown = cooldownReset;
            }

            // stickCooldown equals cooldownReset only when the stick is neutral. While the stick
            // is tilted, this keeps the D-pad delay pinned at 30, so D-pad auto-repeat cannot run.
            if (stickCooldown < cooldownReset)
            {
                dpadCooldown = cooldownReset;
            }
            
            // Follows the same edge-or-repeat rule as the stick, and overwrites any stick
            // direction chosen above.
            if (cg.IsButtonDown(Buttons.DPadUp) && (pg.IsButtonUp(Buttons.DPadUp) || dpadCooldown == 0))
            {
                direction = Direction.Up;
                if (dpadCooldown <= 0)
                {
                    dpadCooldown = cooldownScroll;
                }
            }
            if (cg.IsButtonDown(Buttons.DPadDown) && (pg.IsButtonUp(Buttons.DPadDown) || dpadCooldown == 0))
            {
                direction = Direction.Down;
                if (dpadCooldown <= 0)
                {
                    dpadCooldown = cooldownScroll;
                }
            }
            if (cg.IsButtonDown(Buttons.DPadLeft) && (pg.IsButtonUp(Buttons.DPadLeft) || dpadCooldown == 0))
            {
                direction = Direction.Left;
                if (dpadCooldown <= 0)
                {
                    dpadCooldown = cooldownScroll;
                }
            }
            if (cg.IsButtonDown(Buttons.DPadRight) && (pg.IsButtonUp(Buttons.DPadRight) || dpadCooldown == 0))
            {
                direction = Direction.Right;
                if (dpadCooldown <= 0)
                {
                    dpadCooldown = cooldownScroll;
                }
            }
            // Arrow keys fire only on the frame they go down and never repeat. Because later
            // checks win, Down beats Up, Up beats Right, and Right beats Left.
            if (KeyPressed(pk, ck, Keys.Left) ||
                ButtonPressed(pg, cg, Buttons.DPadLeft))
            {
                direction = Direction.Left;
            }
            if (KeyPressed(pk, ck, Keys.Right) ||
                ButtonPressed(pg, cg, Buttons.DPadRight))
            {
                direction = Direction.Right;
            }
            if (KeyPressed(pk, ck, Keys.Up) ||
                ButtonPressed(pg, cg, Buttons.DPadUp))
            {
                direction = Direction.Up;
            }
            if (KeyPressed(pk, ck, Keys.Down) ||
                ButtonPressed(pg, cg, Buttons.DPadDown))
            {
                direction = Direction.Down;
            }
            // Either trigger crossing above 0.5 gives TriggerDown. A release below it, checked
            // after, overrides with TriggerUp, and both triggers map to the same commands.
            if (pg.Triggers.Left <= .5f && cg.Triggers.Left > .5f)
            {
                command = Command.TriggerDown;
            }
            if (pg.Triggers.Right <= .5f && cg.Triggers.Right > .5f)
            {
                command = Command.TriggerDown;
            }
            if (pg.Triggers.Left > .5f && cg.Triggers.Left <= .5f)
            {
                command = Command.TriggerUp;
            }
            if (pg.Triggers.Right > .5f && cg.Triggers.Right <= .5f)
            {
                command = Command.TriggerUp;                
            }
            // Commands also overwrite in order, so Confirm beats Cancel, which beats PageUp, then
            // PageDown, then the trigger commands. Either Control key counts as Cancel.
            if (ButtonPressed(pg, cg, Buttons.RightShoulder) ||
                KeyPressed(pk, ck, Keys.PageDown))
            {
                command = Command.PageDown;
            }
            if (ButtonPressed(pg, cg, Buttons.LeftShoulder) ||
                KeyPressed(pk, ck, Keys.PageUp))
            {
                command = Command.PageUp;
            }
            if (KeyPressed(pk, ck, Keys.RightControl) ||
                KeyPressed(pk, ck, Keys.LeftControl))
            {
                command = Command.Cancel;
            }
            if (ButtonPressed(pg, cg, Buttons.B))
            {
                command = Command.Cancel;
            }
            if (KeyPressed(pk, ck, Keys.Enter) ||
                KeyPressed(pk, ck, Keys.Space))
            {
                command = Command.Confirm;
            }
            if (ButtonPressed(pg, cg, Buttons.A))
            {
                command = Command.Confirm;
            }

            // Every menu gets the same direction and command, even when both are None, and Update
            // runs on each menu every frame.
            foreach (Menu menu in Menus.Values)
            {
                List<MenuAction> menuActions = menu.ProcessInput(direction, command);
                if (menuActions != null)
                {
                    foreach (MenuAction action in menuActions)
                    {
                        // A Cancel from a menu that is not forced closes it and is not reported. A
                        // forced menu's Cancel goes to the caller like any other action.
                        if (action.Command == Command.Cancel && !menu.Force)
                        {
                            menu.Close();
                        }
                        else
                        {
                            actions.Add(action);
                        }
                    }
                }

                menu.Update(gameTime);
            }

            // Iterates over a copy of the values, since removing from the dictionary while
            // enumerating it directly would throw.
            foreach (Menu menu in new List<Menu>(Menus.Values))
            {
                if (menu.IsClosed())
                {
                    Menus.Remove(menu.Name);
                }
            }

            if (!actions.Any())
            {
                return null;
            }
            return actions;
        }

        /// <summary>
        /// Edge detection: true only on the frame the key changes from up to down, so holding it
        /// gives one press.
        /// </summary>
        public static bool KeyPressed(KeyboardState previous, KeyboardState current, Keys key)
        {
            return previous.IsKeyUp(key) && current.IsKeyDown(key);
        }

        public static bool ButtonPressed(GamePadState previous, GamePadState current, Buttons button)
        {
            return previous.IsButtonUp(button) && current.IsButtonDown(button);
        }

        /// <summary>
        /// Menus draw in the dictionary's enumeration order, so later-drawn menus appear over
        /// earlier ones.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Menu menu in Menus.Values)
            {
                menu.Draw(spriteBatch);
            }
        }
    }
}
