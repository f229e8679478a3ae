/*
 * Builds a Yes/No confirmation menu, with an optional message box placed above the options.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WindowsGame1.Menus
{
    class ConfirmMenu : Menu
    {
        /// <summary>
        /// Falls back to a default question.
        /// </summary>
        public ConfirmMenu(int x, int y) : this(x, y, "Are you sure?") { }

        public ConfirmMenu(int x, int y, string message)
        {
            Name = "ConfirmMenu";

            Focus = true;

            DialogWindow dw;

            // With a null message no dialog is added, so the OptionWindow becomes Windows[0].
            if (message != null)
            {
                dw = new DialogWindow(x, y, 270, 75, this, new WindowsGame1.World.Dialog(message));
                dw.Force = true;
                Windows.Add(dw);
            }

            List<MenuOption> options = new List<MenuOption>();

            options.Add(new MenuOption("Yes", "Yes"));
            options.Add(new MenuOption("No", "No"));

            // Placed 65 px lower so the 75 px high dialog above overlaps it by 10 px.
            OptionWindow ow = new OptionWindow(x, y + 65, 270, 105, this);
            ow.MenuOptions = options;

            Windows.Add(ow);
        }
    }
}
