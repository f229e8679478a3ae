/*
 * Shows a purchase prompt for a Shop item in a dialog window, then adds a Yes/No option window
 * once the dialog reports complete. For weapons and armor the prompt compares current and new
 * stats; other item types get only the question.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using WindowsGame1.World;

namespace WindowsGame1.Menus
{
    class ShopMenu : Menu
    {
        public Shop Shop;
        public ShopMenu(int x, int y, Shop shop)
		{
            Name = "ShopMenu";
            Focus = true;
            this.Shop = shop;
            string dialog = "Would you like to buy " + shop.ItemName + " for " + shop.Cost + " gold? ";

            if (shop.ItemType == "Weapon")
			{
                // The new attack is BaseAttack plus the item's power, which replaces the weapon
                // part. With BaseAttack 5, current weapon 3 and power 8, the text reads from 8 to
                // 13.
                dialog = dialog + "It will increase your attack power from " 
                    + Game1.Character.Attack + " to " + (Game1.Character.BaseAttack + shop.Power) + ".";
			}
            else if (shop.ItemType == "Armor")
			{
                dialog = dialog + "It will increase your defense power from "
                    + Game1.Character.Defense + " to " + shop.Power + ".";
            }

            DialogWindow dw = new DialogWindow(
				290,
				430,
				700,
				225,
				this,
				new Dialog(dialog));
			this.Windows.Add(dw);
		}

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // The window-count check adds the Yes/No window only once, because later updates see
            // two windows and skip it.
            if (((DialogWindow)Windows[0]).Complete() && Windows.Count() == 1)
            {
                var options = new List<MenuOption>();

                options.Add(new MenuOption("Yes", "Yes"));
                options.Add(new MenuOption("No", "No"));

                var ow = new OptionWindow(
                    720, 
                    315,
					270,
					105,
					this);
                ow.MenuOptions = options;
                this.Windows.Add(ow);
            }
        } 
    }
}
