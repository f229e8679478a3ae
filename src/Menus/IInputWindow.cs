/*
 * A contract for windows that turn one direction and command input into menu actions.
 */
using System.Collections.Generic;

namespace WindowsGame1.Menus
{
    interface IInputWindow
    {
        List<MenuAction> ProcessInput(MenuSystem.Direction direction, MenuSystem.Command command);
        
    }
}
