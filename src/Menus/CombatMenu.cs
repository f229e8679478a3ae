using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WindowsGame1.Menus
{   
    /// <summary>
    /// Combat screen whose window add order is relied on: monster 0, status 1, dialog 2, options 3.
    /// </summary>
    class CombatMenu : Menu
    {
        // This sets up the Menu for combat.
        // X and Y define where the Menu will be drawn.
        public CombatMenu(int x, int y, Character c, Monster cm)
        {
            // Set the name so that the program knows
            // which menu to update based on the 
            // Menu Controller active menu.
            Name = "CombatMenu";

            // Set the Menu to be active and focused.
            Focus = true;

            // This sets up the lists of MenuOptions for
            // the OptionWindows in this Menu.
            List<MenuOption> combat = new List<MenuOption>();

            // Each MenuOption has a name that will be displayed
            // to the user.  It also has an Action String
            // which will let the program know what to do
            // if this option is selected.
            combat.Add(new MenuOption("Attack", "Attack"));
            combat.Add(new MenuOption("Magic", "Magic"));
            combat.Add(new MenuOption("Monsters", "Monsters"));
            combat.Add(new MenuOption("Capture", "Capture"));
            combat.Add(new MenuOption("Potion", "Potion"));
            combat.Add(new MenuOption("Run", "Run"));

            // A MonsterWindow shows the monster being fought.
            MonsterWindow monsterWindow = new MonsterWindow(x + 290 + 185, y + 65, 350, 350, this, cm);
            this.Windows.Add(monsterWindow);

            // A CombatStatusWindow shows the status of the combat.
            CombatStatusWindow statusWindow = new CombatStatusWindow(x + 290 + 185 + 365, y + 65, 220, 235, this);
            this.Windows.Add(statusWindow);

            // A DialogWindow is used to display the text introducing the combat encounter.
            DialogWindow dialog = new DialogWindow(x + 290, y + 430, 700, 225, this, new WindowsGame1.World.Dialog("You are fighting a " + cm.Name + "."));
            this.Windows.Add(dialog);

            // This is an OptionWindow where the user selects the action
            // to fight the monster.
            OptionWindow options = new OptionWindow(x + 240, y + 65, 220, 235, this);
            // Force makes the option window ignore Cancel, so the player cannot back out of the
            // action list.
            options.Force = true;
            options.MenuOptions = combat;

            this.Windows.Add(options);

            // Added after the options, so the option window stays at Windows[3] for Update.
            if (cm.Name == "Magma Bot")
            {
                MonsterWindow magmaWindow = new MonsterWindow(x + 290 + 185, y + 65, 350, 350, this, cm);
                this.Windows.Add(magmaWindow);
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // The cursor shows only while this menu has focus and combat is waiting for input; the
            // cast depends on the add order above.
            if (this.Focus && Game1.CombatStatus == Game1.CombatMode.Input)
                ((OptionWindow)Windows[3]).ShowCursor = true;
            else
                ((OptionWindow)Windows[3]).ShowCursor = false;
        }
    }
}
