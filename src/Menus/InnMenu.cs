using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WindowsGame1.Menus
{
    class InnMenu : Menu
    {
        public Shop Shop;

        // This sets up the Menu for staying at the inn.
        public InnMenu(int x, int y, Shop shop)
        {
            // Set the name so that the program knows
            // which menu to update based on the 
            // Menu Controller active menu.
            Name = "InnMenu";

            // Set the Menu to be active and focused.
            Focus = true;

            this.Shop = shop;

            string text;

            // Gold equal to the cost counts as able to pay.
            if (Game1.Character.Gold < shop.Cost)
            {
                text = "Wow, you are broke!  I usually charge to stay at the inn, but since you're so destitute, you can stay for free.";

                // This writes to the Shop passed in, so the zero cost stays on that object after
                // this menu closes.
                shop.Cost = 0;
            }
            else
                text = "Would you like to stay at my Inn?  It costs " + shop.Cost + " gold per stay.";

            // A DialogWindow is used to display the innkeeper's offer.
            DialogWindow dialog = new DialogWindow(290, 430, 700, 225, this, new WindowsGame1.World.Dialog(text));
            this.Windows.Add(dialog);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // The Yes/No window appears once the offer text is complete; the count check stops it
            // being added again every update.
            if (((DialogWindow)Windows[0]).Complete() && Windows.Count() == 1)
            {
                List<MenuOption> options = new List<MenuOption>();

                options.Add(new MenuOption("Yes", "Yes"));
                options.Add(new MenuOption("No", "No"));

                OptionWindow ow = new OptionWindow(720, 315, 270, 105, this);
                ow.MenuOptions = options;

                Windows.Add(ow);
            }
        }
    }
}
