/*
 * Builds a one-window spell menu from the character's Magic list, pairing each spell with its
 * CombatAbility and showing its MP cost as the count. A spell is disabled when it costs more MP
 * than the character has, or when it is not a world action and no CombatMonster is set.
 * UpdateOptions reapplies this test to the existing options.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace WindowsGame1.Menus
{
    class MagicMenu : Menu
    {
        public MagicMenu(int x, int y, Character cr)
        {
            Name = "MagicMenu";
            Focus = true;
            var options = new List<MenuOption>();

            foreach(string item in cr.Magic)
            {
                var ca = Game1.CombatAbilities[item];
                MenuOption opt = new MenuOption(item, ca);
                opt.Count = ca.MPCost + "";

                if (ca.MPCost > cr.MP
                    || (Game1.CombatMonster == null && !ca.WorldAction))
                {
                    opt.Disable = true;
                }

                options.Add(opt);
            }

            var ow = new OptionWindow(x, y,
                285, 550,
                this);
            ow.MenuOptions = options;
            Windows.Add(ow);
        }

        public void UpdateOptions()
        {
            // The option window is taken as the first window, since the constructor adds only that
            // one.
            var ow = (OptionWindow)Windows[0];

            foreach (var opt in ow.MenuOptions)
            {
                var ca = Game1.CombatAbilities[opt.Name];

                if (ca.MPCost > Game1.Character.MP 
                    || (Game1.CombatMonster == null && !ca.WorldAction))
                {
                    opt.Disable = true;
                }
            }

        }

    }
}
