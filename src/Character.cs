/*
 * Holds the player's stats, spells and progression tables as public fields that menus read and
 * change directly. The constructor sets level 1 starting values. It fills three numeric lists and
 * one name list with 31 entries each, and an XP dictionary keyed by levels 1 to 30. Attack is
 * derived from BaseAttack plus WeaponAttack, so the two parts change independently. StatusWindow
 * reads Level, XP, NextLevel, Weapon, Armor, Attack, Defense and Gold, and MagicMenu reads Magic
 * and MP.
 */
using System.Collections.Generic;

namespace WindowsGame1
{
    public class Character
    {
        /// <summary>
        /// StatusWindow uses Level as the key into NextLevel, so it must stay between 1 and 30.
        /// </summary>
        public int Level;

        public int XP;

        public int MaxHP;

        public int HP;

        public int MaxMP;

        public int MP;

        public int Potions;

        public int Gold;
        public List<string> Monsters;
        public List<string> UsedMonsters;
        /// <summary>
        /// MagicMenu looks up each name in Game1.CombatAbilities, so every entry needs a matching
        /// key there.
        /// </summary>
        public List<string> Magic;

        public string Weapon;
        public string Armor;

        public int BaseAttack;
        /// <summary>
        /// Reading gives BaseAttack + WeaponAttack, but assigning sets only WeaponAttack. With
        /// BaseAttack 5, setting Attack to 7 makes it read 12.
        /// </summary>
        public int Attack
        {
            get
            {
                return this.BaseAttack + this.WeaponAttack;
            }
            set
            {
                this.WeaponAttack = value;
            }
        }
        public int WeaponAttack;

        /// <summary>
        /// The constructor leaves this at 0. StatusWindow shows it, and ShopMenu's armor prompt
        /// quotes it as the current value.
        /// </summary>
        public int Defense;

        /// <summary>
        /// Maps a level to the XP figure shown as the target in the status window.
        /// </summary>
        public Dictionary<int, int> NextLevel;
        /// <summary>
        /// HPTable, MPTable and AttackTable each hold 31 values at indexes 0 to 30. Index 0 holds
        /// 1, and index 1 equals the starting MaxHP, MaxMP and BaseAttack of 20, 7 and 5.
        /// </summary>
        public List<int> HPTable;
        public List<int> MPTable;
        public List<int> AttackTable;
        public List<string> MagicTable;

        public Character()
        {
            Level = 1;
            MaxHP = 20;
            HP = 20;
            MaxMP = 7;
            MP = 7;
            Potions = 3;

            this.Monsters = new List<string>();
            this.UsedMonsters = new List<string>();
            var magic = new List<string>();
            magic.Add("Heal");
            this.Magic = magic;

            this.Weapon = "Wooden Sword";
            this.Armor = "Cloth Armor";
            this.BaseAttack = 5;

            // Thresholds rise with level, from 40 at level 1 to 3400000 at level 29.
            var nextLevel = new Dictionary<int, int>();
            nextLevel.Add(1, 40);
            nextLevel.Add(2, 100);
            nextLevel.Add(3, 180);
            nextLevel.Add(4, 260);
            nextLevel.Add(5, 520);

            nextLevel.Add(6, 840);
            nextLevel.Add(7, 1200);
            nextLevel.Add(8, 1660);
            nextLevel.Add(9, 2200);
            nextLevel.Add(10, 3800);

            nextLevel.Add(11, 5750);
            nextLevel.Add(12, 8000);
            nextLevel.Add(13, 10800);
            nextLevel.Add(14, 14000);
            nextLevel.Add(15, 25000);

            nextLevel.Add(16, 36000);
            nextLevel.Add(17, 50000);
            nextLevel.Add(18, 68000);
            nextLevel.Add(19, 88000);

            nextLevel.Add(20, 150000);


            nextLevel.Add(21, 225000);
            nextLevel.Add(22, 315000);
            nextLevel.Add(23, 425000);
            nextLevel.Add(24, 550000);
            nextLevel.Add(25, 1000000);

            nextLevel.Add(26, 1400000);
            nextLevel.Add(27, 2000000);
            nextLevel.Add(28, 2600000);
            nextLevel.Add(29, 3400000);
            // Level 30, the last level the tables hold, gets an effectively unreachable threshold,
            // acting as the level cap.
            nextLevel.Add(30, 999999999);


            this.NextLevel = nextLevel;

            var hpTable = new List<int>();
            hpTable.Add(1);
            hpTable.Add(20);
            hpTable.Add(24);
            hpTable.Add(29);
            hpTable.Add(35);
            hpTable.Add(41);
            hpTable.Add(50);
            hpTable.Add(60);
            hpTable.Add(72);
            hpTable.Add(86);
            hpTable.Add(103);
            hpTable.Add(124);
            hpTable.Add(149);
            hpTable.Add(178);
            hpTable.Add(214);
            hpTable.Add(257);
            hpTable.Add(308);
            hpTable.Add(370);
            hpTable.Add(444);
            hpTable.Add(532);
            hpTable.Add(639);
            hpTable.Add(767);
            hpTable.Add(920);
            hpTable.Add(1104);
            hpTable.Add(1325);
            hpTable.Add(1590);
            hpTable.Add(1908);
            hpTable.Add(2290);
            hpTable.Add(2747);
            hpTable.Add(3297);
            hpTable.Add(3956);
            this.HPTable = hpTable;

            var mpTable = new List<int>();
            mpTable.Add(1);
            mpTable.Add(7);
            mpTable.Add(8);
            mpTable.Add(10);
            mpTable.Add(12);
            mpTable.Add(15);
            mpTable.Add(17);
            mpTable.Add(21);
            mpTable.Add(25);
            mpTable.Add(30);
            mpTable.Add(36);
            mpTable.Add(43);
            mpTable.Add(52);
            mpTable.Add(62);
            mpTable.Add(75);
            mpTable.Add(90);
            mpTable.Add(108);
            mpTable.Add(129);
            mpTable.Add(155);
            mpTable.Add(186);
            mpTable.Add(224);
            mpTable.Add(268);
            mpTable.Add(322);
            mpTable.Add(386);
            mpTable.Add(464);
            mpTable.Add(556);
            mpTable.Add(668);
            mpTable.Add(801);
            mpTable.Add(962);
            mpTable.Add(1154);
            mpTable.Add(1385);
            this.MPTable = mpTable;

            var attackTable = new List<int>();
            attackTable.Add(1);
            attackTable.Add(5);
            attackTable.Add(6);
            attackTable.Add(6);
            attackTable.Add(6);
            attackTable.Add(7);
            attackTable.Add(8);
            attackTable.Add(9);
            attackTable.Add(10);
            attackTable.Add(11);
            attackTable.Add(13);
            attackTable.Add(15);
            attackTable.Add(19);
            attackTable.Add(22);
            attackTable.Add(27);
            attackTable.Add(32);
            attackTable.Add(39);
            attackTable.Add(46);
            attackTable.Add(55);
            attackTable.Add(67);
            attackTable.Add(80);
            attackTable.Add(96);
            attackTable.Add(115);
            attackTable.Add(138);
            attackTable.Add(166);
            attackTable.Add(199);
            attackTable.Add(238);
            attackTable.Add(286);
            attackTable.Add(343);
            attackTable.Add(412);
            attackTable.Add(495);
            this.AttackTable = attackTable;

            // Holds 31 names at indexes 0 to 30. Index 1 is Heal, the one spell in the starting
            // Magic list, and many slots are empty strings.
            var magicTable = new List<string>();
            magicTable.Add("");
            magicTable.Add("Heal");
            magicTable.Add("Fire");
            magicTable.Add("Birdseye");
            magicTable.Add("Ice");
            magicTable.Add("Adept Heal");
            magicTable.Add("Lightning");
            magicTable.Add("");
            magicTable.Add("Earth");
            magicTable.Add("");
            magicTable.Add("Water");
            magicTable.Add("");
            magicTable.Add("Mid Heal");
            magicTable.Add("");
            magicTable.Add("Poison");
            magicTable.Add("");
            magicTable.Add("Wind");
            magicTable.Add("");
            magicTable.Add("Major Heal");
            magicTable.Add("");
            magicTable.Add("");
            magicTable.Add("Inferno");
            magicTable.Add("");
            magicTable.Add("");
            magicTable.Add("Arch Heal");
            magicTable.Add("");
            magicTable.Add("");
            magicTable.Add("");
            magicTable.Add("Master Heal");
            magicTable.Add("");
            magicTable.Add("Nuke");
            this.MagicTable = magicTable;
        }
    }
}
