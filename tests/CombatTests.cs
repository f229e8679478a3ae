/*
 * Plays whole fights through the game's own menus with the shared GameFixture. Each test starts a
 * new game, fixes the random rolls with FixedRandom, starts a fight against a named monster and
 * picks menu options by their labels. It then checks the shown texts and the shared static Game1
 * state. Settle is called between choices before the next checks, and Settle with a predicate is
 * used where a later message is expected. Game1 keeps its state in statics, so the Collection
 * attribute makes xUnit run these tests one at a time, together with MenuTests.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using WindowsGame1.Menus;
using Xunit;

namespace WindowsGame1.Tests
{
    [Collection("Game")]
    public class CombatTests
    {
        readonly GameFixture fx;

        public CombatTests(GameFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// A new game whose rolls are fixed: the middle of every range, the first ability.
        /// </summary>
        FixedRandom NewGame()
        {
            fx.NewGame();
            FixedRandom rand = new FixedRandom();
            fx.Set("Rand", rand);
            return rand;
        }

        [Fact]
        public void AttackThenTheMonstersTurnThenVictory()
        {
            NewGame();
            fx.Fight("Sludge");
            Assert.True(fx.Menus.Menus["CombatMenu"].Force);
            fx.Choose("Attack");
            Assert.Contains("You attack the Sludge for 5 damage!", fx.Texts());
            Assert.Equal(15, Game1.CombatMonster.HP);
            fx.Settle();
            Assert.Equal(18, Game1.Character.HP); // Splash does 2

            // Raising the attack to 100 makes the next hit fatal, and the predicate waits for the
            // victory text.
            Game1.Character.BaseAttack = 100;
            fx.Choose("Attack");
            fx.Settle(texts => texts.Any(t => t.StartsWith("You were victorious!")));
            Assert.Contains("You were victorious!  You acquired 10 experience points and 1 gold!", fx.Texts());
            Assert.Equal(10, Game1.Character.XP);
            Assert.Equal(1, Game1.Character.Gold);
            // Once the victory text is dismissed, the fight is fully torn down: no combat monster,
            // no menus, and the used-monster list is cleared for the next fight.
            fx.Settle();
            Assert.Null(Game1.CombatMonster);
            Assert.False(fx.Menus.HasMenus());
            Assert.Empty(Game1.Character.UsedMonsters);
        }

        [Fact]
        public void MagicIsStrongerOnWeakElementsWeakerOnStrongOnesAndHeals()
        {
            NewGame().Fraction = 0.6; // a roll just above the middle gives the spell's own power
            Game1.Character.Magic = new List<string> { "Fire", "Earth", "Heal" };
            Game1.Character.MaxMP = Game1.Character.MP = 50;
            // A defense of 100 keeps the monster's turns from ending the fight while the three
            // spells are tested.
            Game1.Character.Defense = 100;
            fx.Fight("Tree Killer");

            fx.Choose("Magic");
            fx.Choose("Fire");
            Assert.Contains("You cast the spell Fire! Tree Killer is weak against Fire! Hit for 18 damage!", fx.Texts());
            // Tree Killer starts at 80: Fire's 18 leaves 62, and Earth's 10 later leaves 52. MP
            // drops from 50 to 48, so Fire costs 2.
            Assert.Equal(62, Game1.CombatMonster.HP);
            Assert.Equal(48, Game1.Character.MP);
            fx.Settle();

            fx.Choose("Magic");
            fx.Choose("Earth");
            Assert.Contains("You cast the spell Earth, but Tree Killer is strong against Earth! Hit for 10 damage!", fx.Texts());
            Assert.Equal(52, Game1.CombatMonster.HP);
            fx.Settle();

            Game1.Character.HP = 5;
            fx.Choose("Magic");
            fx.Choose("Heal");
            Assert.Contains("You cast the spell Heal and heal yourself for 10 hit points.", fx.Texts());
            Assert.Equal(15, Game1.Character.HP);
            // No Settle follows the heal, so the fight is still resolving the turn when the status
            // is checked.
            Assert.Equal(Game1.CombatMode.Action, Game1.CombatStatus);
        }

        [Fact]
        public void ACapturedMonsterIsSummonedOnceAFight()
        {
            NewGame();
            Game1.Character.Monsters = new List<string> { "Sludge" };
            Game1.Character.BaseAttack = 20;
            fx.Fight("Tree Killer");
            fx.Choose("Monsters");
            fx.Choose("Sludge");
            // Goo does 6, raised to 75% of the attack of 20, and Tree Killer is strong against poison.
            Assert.Contains("Your pet Sludge attacks with Goo, but Tree Killer is strong against Poison! Hit for 4 damage!", fx.Texts());
            Assert.Equal(76, Game1.CombatMonster.HP);
            // The summon is recorded in UsedMonsters. The second attempt below is refused and does
            // no damage, leaving 76.
            Assert.Equal(new[] { "Sludge" }, Game1.Character.UsedMonsters);
            fx.Settle();

            fx.Choose("Monsters");
            fx.Choose("Sludge");
            Assert.Contains("This monster has already been summoned during this fight.", fx.Texts());
            Assert.Equal(76, Game1.CombatMonster.HP);
        }

        [Fact]
        public void CaptureNeedsLowHPAndNoBossAndANewKind()
        {
            NewGame();
            fx.Fight("Sludge");
            fx.Choose("Capture");
            // At full HP the capture fails, but the fight goes on.
            Assert.Contains("You attempt to capture the Sludge, but it is still too strong!", fx.Texts());
            fx.Settle();

            // At 5 HP the capture succeeds. It ends the fight and awards the same 10 XP as a win.
            Game1.CombatMonster.HP = 5;
            fx.Choose("Capture");
            Assert.Contains("You successfully captured Sludge!", fx.Texts());
            Assert.Equal(new[] { "Sludge" }, Game1.Character.Monsters);
            fx.Settle();
            Assert.Null(Game1.CombatMonster);
            Assert.Equal(10, Game1.Character.XP);

            fx.Fight("Sludge");
            Game1.CombatMonster.HP = 1;
            fx.Choose("Capture");
            // A second Sludge is refused because that kind is already owned. After the message is
            // read, the status goes back to Input so the player picks again.
            Assert.Contains("You've already captured a monster of this type!", fx.Texts());
            fx.Read("already captured");
            Assert.Equal(Game1.CombatMode.Input, Game1.CombatStatus);
            // Going back to the title and starting a new game resets the character before the boss
            // case.
            fx.ToTitle();

            NewGame();
            fx.Fight("Demon Eater");
            Game1.CombatMonster.HP = 1;
            fx.Choose("Capture");
            // Even at 1 HP a boss cannot be captured, and Monsters stays empty.
            Assert.Contains("Can't capture a boss monster!", fx.Texts());
            Assert.Empty(Game1.Character.Monsters);
        }

        [Fact]
        public void PotionHealsAndRunEndsTheFight()
        {
            NewGame();
            Game1.Character.HP = 5;
            fx.Fight("Sludge");
            fx.Choose("Potion");
            // A new game starts with 3 potions. One heals 10 (5 to 15) and leaves 2.
            Assert.Contains("You use a potion! You are healed for 10 HP.", fx.Texts());
            Assert.Equal(15, Game1.Character.HP);
            Assert.Equal(2, Game1.Character.Potions);
            fx.Settle();

            fx.Choose("Run");
            Assert.Contains("You fled the battle!", fx.Texts());
            fx.Settle();
            Assert.Null(Game1.CombatMonster);
            Assert.False(fx.Menus.HasMenus());
        }

        [Fact]
        public void MonsterHitsLessDefenseAtLeastOneAndSpellsNeedMP()
        {
            NewGame();
            Game1.Character.Defense = 10;
            fx.Fight("Sludge");
            fx.Choose("Attack");
            fx.Settle();
            // Splash's 2 minus a defense of 10 would be below 1, so the hit is raised to the
            // minimum of 1 and HP goes from 20 to 19.
            Assert.Equal(19, Game1.Character.HP);
            fx.ToTitle();

            NewGame().Roll = 1; // Shock, the Sad Ghost's spell, comes up
            fx.Fight("Sad Ghost");
            // With no MP the spell fails, and the character's HP stays at 20.
            Game1.CombatMonster.MP = 0;
            fx.Choose("Attack");
            fx.Settle(texts => texts.Any(t => t.StartsWith("Sad Ghost casts")));
            Assert.Contains("Sad Ghost casts the spell Shock, but does not have enough MP!", fx.Texts());
            Assert.Equal(20, Game1.Character.HP);
        }

        [Fact]
        public void LevelUpFollowsTheTablesAndTeachesSpells()
        {
            NewGame().Fraction = 0.6; // a roll just above the middle gives the table's values
            // 35 plus the Sludge's 10 gives 45 XP, which is enough for level 2.
            Game1.Character.XP = 35;
            Game1.Character.BaseAttack = 100;
            fx.Fight("Sludge");
            fx.Choose("Attack");
            fx.Settle(texts => texts.Any(t => t.StartsWith("You gained a level!")));
            Character c = Game1.Character;
            Assert.Equal(2, c.Level);
            Assert.Equal(24, c.MaxHP);
            Assert.Equal(8, c.MaxMP);
            // BaseAttack had been set to 100 and is now 6, so leveling up replaces it with the
            // table value rather than adding to it. HP and MP are refilled to the new maxima.
            Assert.Equal(6, c.BaseAttack);
            Assert.Equal(new object[] { 24, 8 }, new object[] { c.HP, c.MP });
            Assert.Equal("Fire", c.Magic[0]);
            Assert.Contains(fx.Texts(), t => t.EndsWith("You learned a new spell, Fire!"));
            fx.Settle();
            Assert.Null(Game1.CombatMonster);
        }

        [Fact]
        public void TheHighestLevelIsTheCap()
        {
            NewGame();
            Game1.Character.Level = 30;
            Game1.Character.XP = 4999995;
            Game1.Character.BaseAttack = 100;
            fx.Fight("Sludge");
            fx.Choose("Attack");
            fx.Settle();
            Assert.Equal(30, Game1.Character.Level);
            // 4999995 plus 10 gives 5000005 XP, but level 30 is the cap, so the level does not
            // move.
            Assert.Equal(5000005, Game1.Character.XP);
            Assert.Null(Game1.CombatMonster);
        }

        [Fact]
        public void DefeatSendsThePlayerToTheLastExitWithHalfHPAndMP()
        {
            NewGame();
            // The fight starts in a cave. Defeat moves the player to outside1 at (500, 3000) with
            // half of the starting 20 HP and plays the world music.
            fx.Place("normalcave", 300, 300);
            Game1.Character.HP = 1;
            fx.Fight("Sludge");
            fx.Choose("Attack");
            fx.Settle(texts => texts.Contains("You were defeated!"));
            fx.Settle();
            Assert.Null(Game1.CombatMonster);
            Assert.Equal("outside1", fx.Map.Level);
            Assert.Equal(new Vector2(500, 3000), fx.Player.drawPosition);
            Assert.Equal(10, Game1.Character.HP);
            Assert.Equal(3, Game1.Character.MP);
            Assert.Same(fx.Get<Song>("m_world"), MediaPlayer.Queue.ActiveSong);
        }

        [Fact]
        public void EachBossFightsAndIsGoneWithItsFiresOnceBeaten()
        {
            NewGame();
            // Each row gives a boss's map, the key used to walk into it, and the fire objects that
            // must disappear with it.
            var bosses = new[]
            {
                new { Level = "outside1", Name = "WorldBoss1", Side = Keys.Up, Fires = new[] { "WorldBoss1Fire1", "WorldBoss1Fire2" } },
                new { Level = "outside1", Name = "WorldBoss2", Side = Keys.Up, Fires = new[] { "WorldBoss2Fire1" } },
                new { Level = "outside1", Name = "WorldBoss3", Side = Keys.Right, Fires = new[] { "WorldBoss3Fire1" } },
                new { Level = "outside1", Name = "WorldBoss4", Side = Keys.Up, Fires = new string[0] },
                new { Level = "lavacave", Name = "WorldBoss5", Side = Keys.Up, Fires = new string[0] },
            };
            for (int n = 1; n <= 5; n++)
            {
                var boss = bosses[n - 1];
                // An attack of 100000 makes sure the single Attack below wins the fight.
                Game1.Character.BaseAttack = 100000;
                fx.Visit(boss.Level, boss.Name, boss.Side);
                Assert.Equal(n, Game1.CombatMonster.Boss);
                Assert.Same(fx.Get<Song>("m_fight"), MediaPlayer.Queue.ActiveSong);
                GridMap map = fx.Map.currentGridMap();
                Vector2 place = map.collisionMap.toCollisionMapGridPos(map.interactiveList[boss.Name].drawPosition);
                // The collision cell one step down and right of the boss's grid position holds 1
                // while the boss stands and must be 0 once it is beaten.
                Assert.Equal(1, map.collisionMap.collisionMap[(int)place.X + 1, (int)place.Y + 1]);

                // Until waits for the encounter text, and Read dismisses it before the attack.
                fx.Until(() => fx.Texts().Any(t => t.StartsWith("You encounter")));
                fx.Read("You encounter");
                fx.Choose("Attack");
                fx.Settle();

                // Boss1 to Boss5 are static fields on Game1, read by reflection using the loop
                // index.
                Assert.True((bool)typeof(Game1).GetField("Boss" + n).GetValue(null));
                Assert.DoesNotContain(map.interactiveList.Keys, k => k == boss.Name || boss.Fires.Contains(k));
                Assert.Equal(0, map.collisionMap.collisionMap[(int)place.X + 1, (int)place.Y + 1]);
                // Once the boss is beaten, the world music plays on outside1 and the dungeon music
                // in lavacave.
                Assert.Same(fx.Get<Song>(boss.Level == "outside1" ? "m_world" : "m_dungeon"), MediaPlayer.Queue.ActiveSong);
            }
        }
    }
}
