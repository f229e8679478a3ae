/*
 * Keeps a tree of menus, each owning windows and named submenus, and runs an open and close fade
 * for every node. The caller drives a tree through ProcessInput, Update and Draw, and each of
 * these recurses into SubMenus, so input, ticks and drawing reach every open submenu. Input
 * reaches only the input windows of a focused menu. Their actions bubble up toward the root, but a
 * Cancel from a submenu is handled by its parent, which closes that submenu and takes focus back.
 * Closed submenus are pruned from their parent during ProcessInput.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace WindowsGame1.Menus
{
    class Menu
    {
        public string Name;
        public List<Window> Windows = new List<Window>();
        public Dictionary<string, Menu> SubMenus = new Dictionary<string, Menu>();
        public Menu SuperMenu;
        public bool Focus;
        public bool Force;

        /// <summary>
        /// openAnimation counts down from animationTicks to 0 while the menu appears.
        /// closeAnimation stays at -1 until Close, then counts up, and the menu counts as closed
        /// once it reaches animationTicks. animationTicks is static, so every menu and window
        /// shares the same fade length.
        /// </summary>
        protected int openAnimation;
        protected int closeAnimation = -1;
        public static int animationTicks;

        public List<Menu> DelayedMenus = new List<Menu>();

        public Menu()
        {
            openAnimation = animationTicks;
        }
        public Menu(Window window)
        {
            openAnimation = animationTicks;
            Windows.Add(window);
        }

        public bool IsClosing()
        {
            return closeAnimation > -1;
        }

        public bool IsClosed()
        {
            return closeAnimation >= animationTicks;
        }

        public virtual void Close()
        {
            
            Focus = false;

            // Only the first Close starts the count, so calling it again does not restart the
            // fade.
            if (closeAnimation == -1)
            {
                closeAnimation = 0;
            }
            foreach (Menu menu in SubMenus.Values)
            {
                menu.Close();
            }
            if (SuperMenu != null)
                SuperMenu.Focus = true;
        }

        public void CloseInstant()
        {
            Close();
            // Jumping straight to animationTicks makes IsClosed true at once, so the parent drops
            // this menu on its next ProcessInput.
            closeAnimation = animationTicks;
        }

        public virtual List<MenuAction> ProcessInput(MenuSystem.Direction direction, MenuSystem.Command command)
        {
            List<MenuAction> actions = new List<MenuAction>();

            // A closing menu returns no actions and does not pass input on to its submenus.
            if (IsClosing())
            {
                return actions;
            }

            foreach (Window w in Windows)
            {
                if (w is IInputWindow && Focus)
                {
                    List<MenuAction> windowActions = ((IInputWindow)w).ProcessInput(direction, command);
                    if (windowActions != null)
                    {
                        foreach (MenuAction action in windowActions)
                        {
                            // Stamping each action with this menu's name and object lets handlers
                            // higher up tell which menu produced it.
                            action.MenuName = Name;
                            action.MenuObject = this;
                        }
                        actions.AddRange(windowActions);
                    }
                }
            }

            foreach (Menu m in SubMenus.Values)
            {
                List<MenuAction> subActions = m.ProcessInput(direction, command);
                if (subActions != null)
                {
                    foreach (MenuAction action in subActions)
                    {
                        // A Cancel from a submenu stops here and is not passed up: the submenu
                        // closes and this menu regains focus.
                        if (action.Command == MenuSystem.Command.Cancel)
                        {
                            Focus = true;
                            m.Close();
                        }
                        else
                        {
                            actions.Add(action);
                        }
                    }
                }
            }

            // Looping over a copy lets Remove run inside the loop. Doing this after the SubMenus
            // loop keeps that dictionary unchanged while it is being enumerated.
            foreach (Menu m in new List<Menu>(DelayedMenus))
            {
                OpenSubMenu(m);
                DelayedMenus.Remove(m);
            }

            foreach (Menu m in new List<Menu>(SubMenus.Values))
            {
                // The copy allows removal during the loop. Removal is by Name, which matches the
                // key used in OpenSubMenu.
                if (m.IsClosed())
                {
                    SubMenus.Remove(m.Name);
                }
            }

            return actions;
        }

        public virtual void Update(GameTime gameTime)
        {
            if (openAnimation > 0)
                openAnimation--;
            if (closeAnimation > -1)
                closeAnimation++;
            // This handles a close that starts mid-open. With animationTicks 10, suppose Close is
            // called when openAnimation is 7. The next Update leaves open at 6 and close at 1, and
            // since 10 - 1 = 9 > 6, close becomes 6 and open becomes 0. Both states give GetAlpha
            // 0.4, so the fade reverses without a jump.
            if (openAnimation > 0 && closeAnimation > -1 && (animationTicks - closeAnimation) > openAnimation )
            {
                closeAnimation = openAnimation;
                openAnimation = 0;
            }
            foreach (Window w in Windows)
            {
                w.Update(gameTime);
            }
            foreach (Menu m in SubMenus.Values)
            {
                m.Update(gameTime);
            }
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            foreach (Window w in Windows)
            {
                w.Draw(spriteBatch, openAnimation, closeAnimation);
            }
            foreach (Menu m in SubMenus.Values)
            {
                m.Draw(spriteBatch);
            }
        }


        public void OpenSubMenu(Menu subMenu)
        {
            Focus = false;

            subMenu.Focus = true;
            subMenu.SuperMenu = this;

            // A submenu with the same Name replaces the one already stored under that key.
            SubMenus[subMenu.Name] = subMenu;
        }

        public void OpenSubMenuDelayed(Menu subMenu)
        {
            DelayedMenus.Add(subMenu);
        }
    }
}
