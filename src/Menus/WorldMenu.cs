/*
 * Builds the field menu. A five-option list sits at (x, y), with the combat status window 20
 * pixels below it and a status window 15 pixels to its right. Update shows that status window only
 * while the selected option's Name is "Status".
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace WindowsGame1.Menus
{
    class WorldMenu : Menu
    {
        public WorldMenu(int x, int y)
        {
            Name = "World";

            Focus = true;



            List<MenuOption> options = new List<MenuOption>();
            options.Add(new MenuOption("Status", "Status"));
            options.Add(new MenuOption("Magic", "Magic"));
            options.Add(new MenuOption("Monsters", "Monsters"));
            options.Add(new MenuOption("Potion", "Potion"));
            options.Add(new MenuOption("Save", "Save"));
            // The order of these Adds fixes the indices. Update reads Windows[1] as the
            // OptionWindow and shows or hides Windows[2].
            Windows.Add(new CombatStatusWindow(x, y + 225, 220, 235, this));
			Windows.Add(new OptionWindow(x, y, 220, 205, this)
            { 
                MenuOptions=options
            }
			);
			Windows.Add(new StatusWindow(x + 235, y, 545, 205));



        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // base.Update runs first, so the option window has handled its tick before the
            // selection is read.
            string curtype = ((OptionWindow)Windows[1]).CurrentSelection().Name;
            if (curtype == "Status")
            {
                Windows[2].Hide = false;
            }
            else
            {
                Windows[2].Hide = true;
            }
        }
    }
}
