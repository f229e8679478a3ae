using System.Collections.Generic;

namespace WindowsGame1
{
    /// <summary>
    /// Player stats plus per-level growth tables; the tables are indexed by level.
    /// </summary>
    public class Character
    {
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
        public List<string> Magic;

        public string Weapon;
        public string Armor;

        public int BaseAttack;
        /// <summary>
        /// The getter adds WeaponAttack to BaseAttack, but the setter writes only WeaponAttack, so
        /// setting Attack to 10 makes the getter return BaseAttack + 10.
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

        public int Defense;

        /// <summary>
        /// Maps a level to the XP total needed to leave it; StatusWindow reads NextLevel[Level], so
        /// every reachable level needs a key.
        /// </summary>
        public Dictionary<int, int> NextLevel;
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
            var mu = new List<string>();
            mu.Add("Heal");
            this.Magic = mu;

            this.Weapon = "Wooden Sword";
            this.Armor = "Cloth Armor";
            this.BaseAttack = 5;

            var nl = new Dictionary<int, int>();
            nl.Add(1, 40);
            nl.Add(2, 100);
            nl.Add(3, 180);
            nl.Add(4, 260);
            nl.Add(5, 520);

            nl.Add(6, 840);
            nl.Add(7, 1200);
            nl.Add(8, 1660);
            nl.Add(9, 2200);
            nl.Add(10, 3800);

            nl.Add(11, 5750);
            nl.Add(12, 8000);
            nl.Add(13, 10800);
            nl.Add(14, 14000);
            nl.Add(15, 25000);

            nl.Add(16, 36000);
            nl.Add(17, 50000);
            nl.Add(18, 68000);
            nl.Add(19, 88000);

            nl.Add(20, 150000);


            nl.Add(21, 225000);
            nl.Add(22, 315000);
            nl.Add(23, 425000);
            nl.Add(24, 550000);
            nl.Add(25, 1000000);

            nl.Add(26, 1400000);
            nl.Add(27, 2000000);
            nl.Add(28, 2600000);
            nl.Add(29, 3400000);
            // Level 30, the last level the tables hold, gets an effectively unreachable threshold,
            // acting as the level cap.
            nl.Add(30, 999999999);


            this.NextLevel = nl;

            // Index 0 is a placeholder so that HPTable[level] gives the max HP for that level;
            // level 1 gives 20, matching the constructor.
            var ht = new List<int>();
            ht.Add(1);
            ht.Add(20);
            ht.Add(24);
            ht.Add(29);
            ht.Add(35);
            ht.Add(41);
            ht.Add(50);
            ht.Add(60);
            ht.Add(72);
            ht.Add(86);
            ht.Add(103);
            ht.Add(124);
            ht.Add(149);
            ht.Add(178);
            ht.Add(214);
            ht.Add(257);
            ht.Add(308);
            ht.Add(370);
            ht.Add(444);
            ht.Add(532);
            ht.Add(639);
            ht.Add(767);
            ht.Add(920);
            ht.Add(1104);
            ht.Add(1325);
            ht.Add(1590);
            ht.Add(1908);
            ht.Add(2290);
            ht.Add(2747);
            ht.Add(3297);
            ht.Add(3956);
            this.HPTable = ht;

            // Indexed by level the same way: MPTable[1] is 7, matching the starting MaxMP.
            var mt = new List<int>();
            mt.Add(1);
            mt.Add(7);
            mt.Add(8);
            mt.Add(10);
            mt.Add(12);
            mt.Add(15);
            mt.Add(17);
            mt.Add(21);
            mt.Add(25);
            mt.Add(30);
            mt.Add(36);
            mt.Add(43);
            mt.Add(52);
            mt.Add(62);
            mt.Add(75);
            mt.Add(90);
            mt.Add(108);
            mt.Add(129);
            mt.Add(155);
            mt.Add(186);
            mt.Add(224);
            mt.Add(268);
            mt.Add(322);
            mt.Add(386);
            mt.Add(464);
            mt.Add(556);
            mt.Add(668);
            mt.Add(801);
            mt.Add(962);
            mt.Add(1154);
            mt.Add(1385);
            this.MPTable = mt;

            // AttackTable[1] is 5, matching the starting BaseAttack.
            var at = new List<int>();
            at.Add(1);
            at.Add(5);
            at.Add(6);
            at.Add(6);
            at.Add(6);
            at.Add(7);
            at.Add(8);
            at.Add(9);
            at.Add(10);
            at.Add(11);
            at.Add(13);
            at.Add(15);
            at.Add(19);
            at.Add(22);
            at.Add(27);
            at.Add(32);
            at.Add(39);
            at.Add(46);
            at.Add(55);
            at.Add(67);
            at.Add(80);
            at.Add(96);
            at.Add(115);
            at.Add(138);
            at.Add(166);
            at.Add(199);
            at.Add(238);
            at.Add(286);
            at.Add(343);
            at.Add(412);
            at.Add(495);
            this.AttackTable = at;

            // Spell learned on reaching each level; an empty string means no new spell at that
            // level, and index 0 is a placeholder.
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
