/*
 * Wraps one dialog text string, as ShopMenu builds for its DialogWindow.
 */
namespace WindowsGame1.World
{
    class Dialog
    {
        public string Text;

        public Dialog(string dialog)
        {
            this.Text = dialog;
        }
    }
}
