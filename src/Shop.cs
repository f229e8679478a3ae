/*
 * Data for one shop item: its name, a type that ShopMenu checks against Weapon and Armor, its
 * power and its gold cost.
 */
namespace WindowsGame1
{
    public class Shop
    {
        public string ItemName;
        public string ItemType;
        public int Power;
        public int Cost;

        public Shop(string itemName, string itemType, int power, int cost)
        {
            ItemName = itemName;
            ItemType = itemType;
            Cost = cost;
            Power = power;
        }
    }
}
