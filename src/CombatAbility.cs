/*
 * A plain data record for an action usable in combat, or outside combat when WorldAction is set;
 * MagicMenu reads its MPCost and WorldAction.
 */
using Microsoft.Xna.Framework.Graphics;

namespace WindowsGame1
{
    public class CombatAbility
    {
        public string Name;
        public int Damage;
        public int Heal;
        public bool IsMagic;
        public bool WorldAction;
        public int MPCost;
        public Monster.ElementType Element;
        public int Frequency = 100;
        public Texture2D Image;

        public string MonsterName;
    }
}
