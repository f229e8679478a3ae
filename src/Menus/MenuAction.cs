/*
 * Carries one result of menu input: the menu's name and object, the direction and command that
 * produced it, and the option involved, as gathered by MenuSystem.Update.
 */
namespace WindowsGame1.Menus
{
    class MenuAction
    {
        public string MenuName;
        public Menu MenuObject;
        public MenuSystem.Direction Direction;
        public MenuSystem.Command Command;
        public MenuOption Option;

        public MenuAction(string menuName, Menu menuObject, MenuSystem.Direction direction, MenuSystem.Command command, MenuOption option)
        {
            MenuName = menuName;
            MenuObject = menuObject;
            Direction = direction;
            Command = command;
            Option = option;
        }
    }
}
