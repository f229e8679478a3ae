/*
 * Holds one monster's stats, element weaknesses and strengths, abilities, rewards and flags. The
 * copy constructor builds a fresh instance from a template at full HP and MP.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace WindowsGame1
{
    public class Monster
    {
        public int HP;
        public int MaxHP;
        public int MP;
        public int MaxMP;
        public string Name = "";
        public int Defense;
        public Texture2D Image;
        public int XP;
        public int Gold;
        public enum ElementType { Fire, Ice, Water, Wind, Earth, Lightning, Poison, };
        public List<ElementType> WeakElements = new List<ElementType>();
        public List<ElementType> StrongElements = new List<ElementType>();
        public List<CombatAbility> Abilities = new List<CombatAbility>();

        public bool Rare;
		public int Boss;
        
        public List<CombatAbility> PlayerAbilities = new List<CombatAbility>();
        public Monster()
        {
        }
        public Monster(Monster m)
        {

            MaxHP = m.MaxHP;
            MaxMP = m.MaxMP;
            // HP and MP come from the maximum values, so a copy starts full whatever the
            // template's current values are.
            HP = m.MaxHP;
            MP = m.MaxMP;
            Name = m.Name;
            Image = m.Image;
            XP = m.XP;
            Gold = m.Gold;
            // The lists are assigned by reference, so the copy shares them with the template and a
            // change through one shows in the other. PlayerAbilities is not copied and starts as a
            // new empty list.
            WeakElements = m.WeakElements;
            StrongElements = m.StrongElements;
            Abilities = m.Abilities;
            Defense = m.Defense;
			Rare = m.Rare;
			Boss = m.Boss;
        }
    }
}
