/*
 * Runs a monster-capturing role-playing game on XNA. Initialize fills static registries of
 * abilities, monster templates and encounter zones; LoadContent loads media and builds the map and
 * player; Update drives either the title screen or play; Draw renders the world, menus and fades.
 * During play, open menus or a fight take the input and Update returns early, so movement, random
 * encounters, object investigation and warps run only when neither is active. Combat is a state
 * machine in CombatStatus, advanced by the CombatAnimation countdown and by whether the combat
 * menu still has dialogs open. Save and load share the storage device and async result, and copy
 * state through SaveGameData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
 
 
 
namespace WindowsGame1
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Created in the constructor, so the back-buffer size can be set before the device exists.
        /// Its preferred width and height are also passed to every camera update as the viewport
        /// size.
        /// </summary>
        GraphicsDeviceManager graphics;
        /// <summary>
        /// Shared by both passes in Draw. The world pass uses the camera transform; the screen pass
        /// that follows draws without one.
        /// </summary>
        SpriteBatch spriteBatch;
        /// <summary>
        /// Follows player1.drawPosition on every Update. Its scale is 2.0 normally and is driven
        /// between 2.0 and 1.5 while ZoomAnimation runs. Draw uses its transform only for the world
        /// pass.
        /// </summary>
        Camera2D camera;
        /// <summary>
        /// Cached from worldMap at the top of each Update. warpPlayer refreshes it right after a
        /// warp-box change; the other replacements of worldMap are picked up at the start of the
        /// next Update.
        /// </summary>
        GridMap currentGridMap;
        /// <summary>
        /// Rebuilt by level name whenever the level changes. New Game, load, warp boxes, edge warps
        /// and the respawn after defeat each construct a new WorldMap.
        /// </summary>
        WorldMap worldMap;
 
        Dictionary<string, GridTileset> tileSets = new Dictionary<string, GridTileset>();
        /// <summary>
        /// Holds every open menu keyed by name. The keys also route input: Update matches
        /// MenuAction.MenuName against strings such as "CombatMenu", "ShopMenu" and "InnMenu".
        /// DefaultDialog and the merchant helpers overwrite the entries stored under those keys.
        /// </summary>
        Menus.MenuSystem menuSystem = new Menus.MenuSystem();
        /// <summary>
        /// Keys of chests already looted. DefaultChest checks this list to stop repeat rewards,
        /// Draw swaps in the open-chest texture for these keys, and save and load copy it to and
        /// from SaveGameData. A chest whose map key is renamed therefore shows as closed again in
        /// existing saves.
        /// </summary>
        List<string> OpenedChests = new List<string>();
 
        /// <summary>
        /// Public and static, so code outside this class can play them. All are assigned in
        /// LoadContent, so none can be played before LoadContent has run.
        /// </summary>
        public static SoundEffect s_attack;
        public static SoundEffect s_blip1;
        public static SoundEffect s_blip2;
        public static SoundEffect s_capture;
        public static SoundEffect s_failed;
        public static SoundEffect s_hit;
        public static SoundEffect s_magic;
        public static SoundEffect s_magic2;
        public static SoundEffect s_monster;
        public static SoundEffect s_potion;
        public static SoundEffect s_menu;
        public static SoundEffect s_buy;
        public static SoundEffect s_find;
        public static SoundEffect s_inn;
        public static SoundEffect s_levelup;
 
        /// <summary>
        /// PlayMapMusic chooses among m_world, m_snow, m_town and m_dungeon by level name. m_fight
        /// is started for boss fights, and m_menu plays on the title screen.
        /// </summary>
        Song m_dungeon;
        Song m_fight;
        Song m_menu;
        Song m_town;
        Song m_world;
        Song m_snow;
 
        Animation investigateTex;
        AnimationPlayer investigateTexPlayer;
        /// <summary>
        /// The only player. Its playerIndex is chosen on the title screen by the first pad that
        /// presses A or Start. That index is then used for gamepad input, sign-in checks, storage
        /// selection and the marketplace.
        /// </summary>
        Player player1;
 
        /// <summary>
        /// Random-encounter table for the outside1 level. Each rectangle, in world pixels, maps to
        /// the monster templates that can appear while the player stands inside it. Several
        /// rectangles are given the same list instance, so changing the list through one key
        /// changes every zone that uses it.
        /// </summary>
        public Dictionary<Rectangle, List<Monster>> Zones = new Dictionary<Rectangle, List<Monster>>();
        /// <summary>
        /// Encounter table for every other level, keyed by worldMap.Level. A level that is neither
        /// outside1 nor a key here has no random encounters. Order within a party matters: the
        /// rare-monster reroll falls back to the first entry.
        /// </summary>
        public Dictionary<string, List<Monster>> DungeonZones = new Dictionary<string, List<Monster>>();
        /// <summary>
        /// Set once at the end of Initialize from the size of the Monsters registry, so it changes
        /// whenever a template is added above that point.
        /// </summary>
        public static int MonsterCount;
 
        /// <summary>
        /// Read once by the constructor to size the back buffer.
        /// </summary>
        public static int ResolutionWidth = 1280;
        public static int ResolutionHeight = 720;
 
        /// <summary>
        /// Full-screen fader drawn last in Draw, over the menus. Many steps wait on
        /// Fade.Complete(): movement, investigation and title-screen menu confirms. Starting a fade
        /// therefore also pauses those until it ends.
        /// </summary>
        public static Fader Fade = new Fader();
        /// <summary>
        /// Second fader, drawn before the menus, so its flashes tint the world and combat view but
        /// not the dialogs. It carries the hit, heal and element flashes and the red defeat
        /// fade-out that gates the respawn.
        /// </summary>
        public static Fader CombatFade = new Fader();
        /// <summary>
        /// Static so that other classes can draw text with it. It is assigned in LoadContent before
        /// any Draw call.
        /// </summary>
        public static SpriteFont font;
 
        string debugMessage = "";
        Random Rand = new Random();
        bool enableRandomEncounter = true;
        public static bool Paused = false;
        /// <summary>
        /// True while the title screen is shown; Update and Draw both branch on it first. New Game
        /// and a successful load clear it. Confirming "Main Menu" from the pause menu and the
        /// second step of the ending set it again.
        /// </summary>
        bool OnMain = true;
        bool GetController = true;
        bool ShowLoadMessage;
 
        bool debug = false;
 
        /// <summary>
        /// Last frame's keyboard, kept for edge-triggered key checks. Both exits of the play branch
        /// store currKeyboard into it: the early return for menus and the normal end of Update.
        /// </summary>
        KeyboardState previousKeyboard;
 
        Texture2D DebugBox;
        /// <summary>
        /// Drawn in place of a chest object's own texture once the chest's key is in OpenedChests.
        /// </summary>
        Texture2D OpenedChest;
        Texture2D ClosedChest;
        /// <summary>
        /// Drawn beside the enemy during the middle frames of a summon animation.
        /// </summary>
        Texture2D Pow;
 
        /// <summary>
        /// Static player stats, handed to CombatMenu, MagicMenu and MonsterMenu. New Game replaces
        /// the instance; loading overwrites its fields in place.
        /// </summary>
        public static Character Character = new Character();
        /// <summary>
        /// Holds the enemy for the fight in progress and is the in-combat flag for spells, potions,
        /// summons and menu handling. It is set to null only in the Run/Win cleanup, after the
        /// combat menu closes.
        /// </summary>
        public static Monster CombatMonster = null;
        /// <summary>
        /// Frames left in the current combat animation; each action sets it to 30. Update counts it
        /// down once per frame and, on reaching 0, moves Transition, Action or MonsterAction on to
        /// the next state. A state waiting on it stays frozen until then.
        /// </summary>
        public static int CombatAnimation = 0;
        /// <summary>
        /// The ability behind the player's last action; the pet flash reads its Element. For the
        /// Attack command this is the shared "Attack" entry of CombatAbilities, whose Damage is
        /// overwritten on every attack.
        /// </summary>
        public static CombatAbility PlayerAction;
        public static CombatAbility MonsterAction;
        /// <summary>
        /// The Monsters template of the summoned pet while its attack animation plays. It is
        /// cleared when CombatAnimation reaches 0, which also stops Draw from showing it.
        /// </summary>
        public static Monster PetMonster;
        /// <summary>
        /// Countdown for the Birdseye zoom. The spell sets it to 300 and Update decrements it once
        /// per frame.
        /// </summary>
        int ZoomAnimation;
 
        /// <summary>
        /// Step of the ending sequence. Speaking to a FinalPerson sets 1, which opens FinalMenu
        /// once no menus remain. At 2, with no menus open, Update returns to the title screen and
        /// resets it to 0.
        /// </summary>
        public static int Final = 0;
        /// <summary>
        /// Each is set when the boss with the matching Monster.Boss number is defeated, is saved
        /// and restored with the game, and is cleared by New Game. After a load, a set flag also
        /// removes that WorldBoss object from the map.
        /// </summary>
        public static bool Boss1 = false;
        public static bool Boss2 = false;
        public static bool Boss3 = false;
        public static bool Boss4 = false;
        public static bool Boss5 = false;
        /// <summary>
        /// True from paying at an inn until the fade-out finishes; Update then starts a fade-in and
        /// clears it.
        /// </summary>
        bool sleep;
 
        /// <summary>
        /// Monster templates keyed by name. Encounters and boss fights build a new Monster from a
        /// template, while a summon uses the template itself as PetMonster. Captured monsters are
        /// stored in Character.Monsters by name, so a saved name missing from this dictionary would
        /// make the summon lookup throw KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, Monster> Monsters = new Dictionary<string, Monster>();
        /// <summary>
        /// Every ability by name, including the entries Attack, Potion and Capture, which only mark
        /// the command the player used. Monster ability lists hold references taken from this
        /// dictionary, so each ability must be registered before any monster that names it.
        /// </summary>
        public static Dictionary<string, CombatAbility> CombatAbilities = new Dictionary<string, CombatAbility>();
        /// <summary>
        /// Public and static for use outside this class; LoadContent fills it with five pages in
        /// order.
        /// </summary>
        public static List<Texture2D> Credits = new List<Texture2D>();
 
        string debug1 = "";
        string debug2 = "";
        string debug3 = "";
        string debug4 = "";
 
        /// <summary>
        /// The same cell size is passed to every WorldMap and to the Player, which keeps their
        /// collision grids on one scale.
        /// </summary>
        int collisionGridSize = 5;
        Texture2D MainMenuTex;
 
        // Defines the save game data structure
        public struct SaveGameData
        {
            /// <summary>
            /// Written and read with XmlSerializer, which handles the public fields of this public
            /// struct. When loading a file that lacks a field, that field keeps its default value;
            /// a renamed field loses its saved value.
            /// </summary>
            public string WorldLevel;
            /// <summary>
            /// Player position in world pixels on the WorldLevel map. LastExit is where the player
            /// respawns after a defeat.
            /// </summary>
            public Vector2 Position;
            public Vector2 LastExit;
 
            public int Level;
            public int XP;
            public int MaxHP;
            public int HP;
            public int MaxMP;
            public int MP;
            public int Potions;
            public int Gold;
            /// <summary>
            /// Names of captured monsters, each a key into Game1.Monsters. Magic holds spell names
            /// and OpenedChests holds chest keys.
            /// </summary>
            public List<string> Monsters;
            public List<string> Magic;
            public List<string> OpenedChests;
            public string Weapon;
            public string Armor;
            public int BaseAttack;
            public int WeaponAttack;
            public int Defense;
 
            /// <summary>
            /// One flag per boss number, copied straight from and to the static Boss1 to Boss5.
            /// </summary>
            public bool Boss1;
            public bool Boss2;
            public bool Boss3;
            public bool Boss4;
            public bool Boss5;
        }
 
        /// <summary>
        /// Kept between saves and loads. While it is still connected, later requests skip the
        /// device selector and reuse it.
        /// </summary>
        StorageDevice device;
        /// <summary>
        /// In a normal round, Transition plays the encounter animation and Input waits for a
        /// command. Action animates the player's move, Result settles victory or starts the
        /// monster's turn, MonsterAction animates that turn, and MonsterResult checks for defeat.
        /// Win, LevelUp, Run and GameOver lead into closing the fight.
        /// </summary>
        public enum CombatMode
        {
            None,
            Transition,
            Input,
            Action,
            Result,
            Update,
            MonsterAction,
            MonsterResult,
            MonsterUpdate,
            Win,
            LevelUp,
            Run,
            GameOver
        }
        public static CombatMode CombatStatus = CombatMode.None;
        /// <summary>
        /// The pending async storage call, shared by the device selector and container opening in
        /// both save and load. Each flow guards itself with its own Requested flag and checks
        /// completion before ending the call.
        /// </summary>
        IAsyncResult result;
        /// <summary>
        /// Set when a save starts and cleared when it finishes or fails. While it is set, a second
        /// Save confirm opens no new selector.
        /// </summary>
        bool GameSaveRequested = false;
        bool GameLoadRequested = false;
 
        /// <summary>
        /// Sets the preferred back buffer from ResolutionWidth and ResolutionHeight. It also adds
        /// the GamerServicesComponent, which the Guide and Gamer.SignedInGamers calls in Update
        /// need.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
 
            graphics.PreferredBackBufferWidth = ResolutionWidth;
            graphics.PreferredBackBufferHeight = ResolutionHeight;
            graphics.ApplyChanges();
 
            Components.Add(new GamerServicesComponent(this));
        }
 
        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Builds the static ability and monster registries and the encounter tables.
            // Content.Load already works here, because the content manager exists from
            // construction. base.Initialize, called last, goes on to run LoadContent, so all of
            // this exists before the first Update. The first three entries only tag which command
            // the player chose.
            CombatAbility b = new CombatAbility();
            b.Name = "Attack";
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Potion";
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Capture";
            CombatAbilities[b.Name] = b;
 
            // Its spell roll is 9000 to 10999, which exceeds every MaxHP registered below except
            // Magma Bot's 10000. Magma Bot falls to one cast only on rolls of 10000 or more.
            b = new CombatAbility();
            b.Name = "Win";
            b.Damage = 10000;
            b.IsMagic = true;
            b.MPCost = 0;
            CombatAbilities[b.Name] = b;
 
            // Carries no damage or heal. The MagicMenu handler special-cases it by name to start
            // the camera zoom. WorldAction lets it pass the out-of-combat check.
            b = new CombatAbility();
            b.Name = "Birdseye";
            b.IsMagic = true;
            b.MPCost = 1;
            b.WorldAction = true;
            CombatAbilities[b.Name] = b;
 
            // Heals roll 0.9 to 1.1 times Heal and are capped at MaxHP. Heal 10 restores 9 or 10,
            // since (int) of 9.0 to 10.99 gives those values. WorldAction allows the heals outside
            // combat.
            b = new CombatAbility();
            b.Name = "Heal";
            b.Heal = 10;
            b.IsMagic = true;
            b.MPCost = 2;
            b.WorldAction = true;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Adept Heal";
            b.Heal = 40;
            b.IsMagic = true;
            b.MPCost = 5;
            b.WorldAction = true;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Mid Heal";
            b.Heal = 150;
            b.IsMagic = true;
            b.MPCost = 17;
            b.WorldAction = true;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Major Heal";
            b.Heal = 500;
            b.IsMagic = true;
            b.MPCost = 50;
            b.WorldAction = true;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Arch Heal";
            b.Heal = 1500;
            b.IsMagic = true;
            b.MPCost = 150;
            b.WorldAction = true;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Master Heal";
            b.Heal = 3000;
            b.IsMagic = true;
            b.MPCost = 300;
            b.WorldAction = true;
            CombatAbilities[b.Name] = b;
 
            // Player spells deal 0.9 to 1.1 times Damage and ignore the monster's Defense. The
            // result is multiplied by 0.3 against a monster strong in the element or 1.5 against
            // one weak in it. Fire (12) on Sludge, which is weak to Fire: the roll of 10 to 13
            // becomes 15 to 19.
            b = new CombatAbility();
            b.Name = "Fire";
            b.Damage = 12;
            b.IsMagic = true;
            b.MPCost = 2;
            b.Element = Monster.ElementType.Fire;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Ice";
            b.Damage = 17;
            b.IsMagic = true;
            b.MPCost = 3;
            b.Element = Monster.ElementType.Ice;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Lightning";
            b.Damage = 25;
            b.IsMagic = true;
            b.MPCost = 4;
            b.Element = Monster.ElementType.Lightning;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Earth";
            b.Damage = 36;
            b.IsMagic = true;
            b.MPCost = 6;
            b.Element = Monster.ElementType.Earth;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Water";
            b.Damage = 52;
            b.IsMagic = true;
            b.MPCost = 8;
            b.Element = Monster.ElementType.Water;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Poison";
            b.Damage = 107;
            b.IsMagic = true;
            b.MPCost = 16;
            b.Element = Monster.ElementType.Poison;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Wind";
            b.Damage = 154;
            b.IsMagic = true;
            b.MPCost = 24;
            b.Element = Monster.ElementType.Wind;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Inferno";
            b.Damage = 400;
            b.IsMagic = true;
            b.MPCost = 60;
            b.Element = Monster.ElementType.Fire;
            CombatAbilities[b.Name] = b;
 
            // No Element is set. Its multiplier therefore depends on whether the default
            // ElementType value appears in a monster's strong or weak list.
            b = new CombatAbility();
            b.Name = "Nuke";
            b.Damage = 2000;
            b.IsMagic = true;
            b.MPCost = 300;
            CombatAbilities[b.Name] = b;
 
            // From here on, monster attacks mostly leave IsMagic false, so Update words them as
            // attacks rather than spells. MP is only checked and spent when MPCost is above zero.
            b = new CombatAbility();
            b.Name = "Splash";
            b.Damage = 2;
            b.Element = Monster.ElementType.Water;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Goo";
            b.Damage = 6;
            b.Element = Monster.ElementType.Poison;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Puddle";
            b.Damage = 4;
            b.Element = Monster.ElementType.Water;
 
            CombatAbilities[b.Name] = b;
 
            // Abilities are used when this monster attacks the player; PlayerAbilities are used
            // when the player summons it after a capture. The first Abilities entry is the
            // fallback when no ability wins the Frequency roll, so that list needs at least one
            // entry.
            Monster m1 = new Monster();
            m1.Name = "Sludge";
            m1.MaxHP = 20;
            m1.Abilities = new List<CombatAbility>{ CombatAbilities["Splash"] };
            m1.PlayerAbilities = new List<CombatAbility> { CombatAbilities["Goo"], CombatAbilities["Puddle"] };
 
            // Draw uses this texture for the summon animation, centred on half its width and
            // height.
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/Sludge");
            // Both lists scale the player's spells and summons: 0.3 for strong, 1.5 for weak. The
            // damage code tests strong first, so an element in both lists counts as strong there.
            // The pet flash colour tests weak first.
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Poison, Monster.ElementType.Water };
            m1.WeakElements = new List<Monster.ElementType> { Monster.ElementType.Fire, Monster.ElementType.Lightning };
            // Added to Character on victory. A successful capture pays them too, because it sets
            // HP to 0 and goes through the same Result check.
            m1.XP = 10;
            m1.Gold = 1;
            Monsters[m1.Name] = m1;
 
 
            b = new CombatAbility();
            b.Name = "Flap";
            b.Damage = 4;
            b.Element = Monster.ElementType.Wind;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Scorch";
            b.Damage = 3;
            b.Element = Monster.ElementType.Fire;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Fire Trail";
            b.Damage = 8;
            b.Element = Monster.ElementType.Fire;
            CombatAbilities[b.Name] = b;
 
            m1 = new Monster();
            m1.Name = "Bat Outta Hell";
            m1.MaxHP = 25;
            m1.MaxMP = 10;
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Flap"], CombatAbilities["Scorch"] };
            m1.PlayerAbilities = new List<CombatAbility> { CombatAbilities["Flap"], CombatAbilities["Fire Trail"] };
 
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/BatOuttaHell");
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Wind, Monster.ElementType.Fire };
            m1.WeakElements = new List<Monster.ElementType> { Monster.ElementType.Ice, Monster.ElementType.Water };
            m1.XP = 12;
            m1.Gold = 2;
            Monsters[m1.Name] = m1;
 
            b = new CombatAbility();
            b.Name = "Scare";
            b.Damage = 5;
            b.Element = Monster.ElementType.Ice;
            CombatAbilities[b.Name] = b;
 
            // Frequency is compared against a roll of 0 to 99, and an ability is a candidate when
            // Frequency is greater than the roll. Shock at 60 qualifies on rolls 0 to 59, 60 in
            // 100. Among several candidates one is picked uniformly; with none, the first
            // Abilities entry is used.
            b = new CombatAbility();
            b.Name = "Shock";
            b.Damage = 10;
            b.Frequency = 60;
            b.MPCost = 10;
            b.IsMagic = true;
            b.Element = Monster.ElementType.Lightning;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Zap";
            b.Damage = 10;
            b.Element = Monster.ElementType.Lightning;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Chill";
            b.Damage = 10;
            b.Element = Monster.ElementType.Ice;
            CombatAbilities[b.Name] = b;
 
            // Sad Ghost's MaxMP of 10 equals Shock's MPCost. Once its MP is below 10, a chosen
            // Shock fails with the not-enough-MP message and deals no damage.
            m1 = new Monster();
            m1.Name = "Sad Ghost";
            m1.MaxHP = 40;
            m1.MaxMP = 10;
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Scare"], CombatAbilities["Shock"] };
            m1.PlayerAbilities = new List<CombatAbility> { CombatAbilities["Zap"], CombatAbilities["Chill"] };
 
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/SadGhost");
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Lightning, Monster.ElementType.Ice };
            m1.WeakElements = new List<Monster.ElementType> { Monster.ElementType.Fire, Monster.ElementType.Wind };
            m1.XP = 35;
            m1.Gold = 3;
            Monsters[m1.Name] = m1;
 
            b = new CombatAbility();
            b.Name = "Charge";
            b.Damage = 6;
            b.Element = Monster.ElementType.Lightning;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Ground";
            b.Damage = 10;
            b.Element = Monster.ElementType.Earth;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Electrocute";
            b.Element = Monster.ElementType.Lightning;
            b.Damage = 15;
            CombatAbilities[b.Name] = b;
 
            // As a summon ability, Frequency uses the same roll: Robo Smash at 50 is a candidate
            // on rolls 0 to 49.
            b = new CombatAbility();
            b.Name = "Robo Smash";
            b.Damage = 25;
            b.Frequency = 50;
            b.Element = Monster.ElementType.Earth;
            CombatAbilities[b.Name] = b;
 
            // Defense is subtracted only from the player's plain Attack command. With Attack 20,
            // the roll of 17 to 22 becomes 12 to 17 against this Defense 5. Spells and summons
            // ignore it.
            m1 = new Monster();
            m1.Name = "Mecha Bot";
            m1.MaxHP = 45;
            m1.MaxMP = 10;
            m1.Defense = 5;
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Charge"], CombatAbilities["Ground"] };
            m1.PlayerAbilities = new List<CombatAbility> { CombatAbilities["Electrocute"], CombatAbilities["Robo Smash"] };
 
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/MechaBot");
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Lightning, Monster.ElementType.Earth };
            m1.WeakElements = new List<Monster.ElementType> { Monster.ElementType.Ice, Monster.ElementType.Water };
            m1.XP = 45;
            m1.Gold = 4;
            Monsters[m1.Name] = m1;
 
            b = new CombatAbility();
            b.Name = "Hellfire";
            b.Damage = 10;
            b.Element = Monster.ElementType.Fire;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Delicious Souls";
            b.Damage = 12;
            b.Element = Monster.ElementType.Earth;
            CombatAbilities[b.Name] = b;
 
            // On victory, Boss 1 to 5 sets the matching Boss1 to Boss5 flag. It also removes the
            // map objects WorldBoss1 to WorldBoss5, plus any Fire1 and Fire2 objects, from the
            // current map. Capture refuses bosses, so a boss's PlayerAbilities is never read by
            // the summon handler.
            m1 = new Monster();
            m1.Name = "Demon Eater";
            m1.MaxHP = 140;
            m1.MaxMP = 10;
            m1.Boss = 1;
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Hellfire"], CombatAbilities["Delicious Souls"] };
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/RedGhost");
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Fire };
            m1.WeakElements = new List<Monster.ElementType> { Monster.ElementType.Water };
            m1.XP = 200;
            m1.Gold = 20;
            Monsters[m1.Name] = m1;
 
            b = new CombatAbility();
            b.Name = "Poison Ivy";
            b.Damage = 11;
            b.Element = Monster.ElementType.Poison;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Uzi";
            b.Damage = 15;
            b.Frequency = 75;
            b.Element = Monster.ElementType.Earth;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Poison Oak";
            b.Element = Monster.ElementType.Poison;
            b.Damage = 20;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Bullets";
            b.Damage = 20;
            b.Element = Monster.ElementType.Earth;
            CombatAbilities[b.Name] = b;
 
            m1 = new Monster();
            m1.Name = "Tree Killer";
            m1.MaxHP = 80;
            m1.MaxMP = 10;
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Poison Ivy"], CombatAbilities["Uzi"] };
            m1.PlayerAbilities = new List<CombatAbility> { CombatAbilities["Poison Oak"], CombatAbilities["Bullets"] };
 
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/TreeKiller");
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Earth, Monster.ElementType.Poison };
            m1.WeakElements = new List<Monster.ElementType> { Monster.ElementType.Fire, Monster.ElementType.Lightning };
            m1.XP = 55;
            m1.Gold = 6;
            Monsters[m1.Name] = m1;
 
            b = new CombatAbility();
            b.Name = "Wave";
            b.Damage = 14;
            b.Element = Monster.ElementType.Water;
            CombatAbilities[b.Name] = b;
 
            // Ice Storm is both a Siren attack and a Siren summon ability. As an attack its MPCost
            // of 10 draws on Siren's MaxMP of 20. The summon path neither checks nor spends MP.
            b = new CombatAbility();
            b.Name = "Ice Storm";
            b.Damage = 27;
            b.Frequency = 50;
            b.MPCost = 10;
            b.IsMagic = true;
            b.Element = Monster.ElementType.Ice;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Tidal Wave";
            b.Element = Monster.ElementType.Water;
            b.Damage = 30;
            CombatAbilities[b.Name] = b;
 
            m1 = new Monster();
            m1.Name = "Siren";
            m1.MaxHP = 100;
            m1.MaxMP = 20;
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Wave"], CombatAbilities["Ice Storm"] };
            m1.PlayerAbilities = new List<CombatAbility> { CombatAbilities["Tidal Wave"], CombatAbilities["Ice Storm"] };
 
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/Siren");
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Water, Monster.ElementType.Ice };
            m1.WeakElements = new List<Monster.ElementType> { Monster.ElementType.Fire, Monster.ElementType.Earth };
            m1.XP = 235;
            m1.Gold = 10;
            Monsters[m1.Name] = m1;
 
            b = new CombatAbility();
            b.Name = "Mind Trick";
            b.Damage = 24;
            b.Element = Monster.ElementType.Earth;
            CombatAbilities[b.Name] = b;
 
            // MPCost 1 makes this a spell in the monster-turn text ("casts the spell … ! It hits
            // for …").
            b = new CombatAbility();
            b.Name = "Whirlwind";
            b.Damage = 18;
            b.MPCost = 1;
            b.IsMagic = true;
            b.Element = Monster.ElementType.Wind;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Mind Meld";
            b.Element = Monster.ElementType.Earth;
            b.Frequency = 35;
            b.Damage = 70;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Zephyr";
            b.Element = Monster.ElementType.Wind;
            b.Damage = 45;
            CombatAbilities[b.Name] = b;
 
            m1 = new Monster();
            m1.Name = "Psychic Rat";
            m1.MaxHP = 170;
            m1.MaxMP = 20;
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Mind Trick"], CombatAbilities["Whirlwind"] };
            m1.PlayerAbilities = new List<CombatAbility> { CombatAbilities["Mind Meld"], CombatAbilities["Zephyr"] };
 
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/PsychicDeadRat");
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Earth, Monster.ElementType.Wind };
            m1.WeakElements = new List<Monster.ElementType> { Monster.ElementType.Poison, Monster.ElementType.Water };
            m1.XP = 320;
            m1.Gold = 15;
            Monsters[m1.Name] = m1;
 
            b = new CombatAbility();
            b.Name = "Disorganization";
            b.Damage = 30;
            b.Element = Monster.ElementType.Lightning;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Missing Sock";
            b.Damage = 40;
            b.Element = Monster.ElementType.Fire;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Confusion";
            b.Element = Monster.ElementType.Lightning;
            b.Damage = 65;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Anger";
            b.Element = Monster.ElementType.Fire;
            b.Damage = 65;
            CombatAbilities[b.Name] = b;
 
            m1 = new Monster();
            m1.Name = "Not Ready";
            m1.MaxHP = 250;
            m1.MaxMP = 20;
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Disorganization"], CombatAbilities["Missing Sock"] };
            m1.PlayerAbilities = new List<CombatAbility> { CombatAbilities["Confusion"], CombatAbilities["Anger"] };
 
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/NotReady");
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Fire, Monster.ElementType.Lightning };
            m1.WeakElements = new List<Monster.ElementType> { Monster.ElementType.Poison, Monster.ElementType.Wind };
            m1.XP = 1050;
            m1.Gold = 25;
            Monsters[m1.Name] = m1;
 
            b = new CombatAbility();
            b.Name = "Laser Teeth";
            b.Damage = 30;
            b.Element = Monster.ElementType.Lightning;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Storm of Heavens";
            b.Damage = 40;
            b.Element = Monster.ElementType.Wind;
            CombatAbilities[b.Name] = b;
 
            m1 = new Monster();
            m1.Name = "Golden God";
            m1.MaxHP = 500;
            m1.MaxMP = 20;
            m1.Boss = 2;
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Laser Teeth"], CombatAbilities["Storm of Heavens"] };
            m1.PlayerAbilities = new List<CombatAbility> { };
 
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/GoldBot");
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Lightning };
            m1.WeakElements = new List<Monster.ElementType> { Monster.ElementType.Earth };
            m1.XP = 2000;
            m1.Gold = 75;
            Monsters[m1.Name] = m1;
 
            b = new CombatAbility();
            b.Name = "Smash";
            b.Damage = 85;
            b.Element = Monster.ElementType.Wind;
            CombatAbilities[b.Name] = b;
 
            // With a single PlayerAbilities entry, Crush is always the summon ability. It is
            // either the only candidate or the fallback when it loses its Frequency 25 roll.
            b = new CombatAbility();
            b.Name = "Crush";
            b.Damage = 140;
            b.Frequency = 25;
            b.Element = Monster.ElementType.Poison;
            CombatAbilities[b.Name] = b;
 
            m1 = new Monster();
            m1.Name = "Blockhead";
            m1.MaxHP = 750;
            m1.MaxMP = 20;
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Smash"], CombatAbilities["Crush"] };
            m1.PlayerAbilities = new List<CombatAbility> { CombatAbilities["Crush"] };
 
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/BlockHead");
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Wind, Monster.ElementType.Poison };
            m1.WeakElements = new List<Monster.ElementType> { Monster.ElementType.Earth, Monster.ElementType.Fire };
            m1.XP = 7000;
            m1.Gold = 87;
            Monsters[m1.Name] = m1;
 
            // Lightning Storm costs 30 of Brain In A Jar's 50 MaxMP, and Psychic Shock costs 15. A
            // monster that picks a spell it can no longer afford loses that turn.
            b = new CombatAbility();
            b.Name = "Lightning Storm";
            b.Damage = 70;
            b.IsMagic = true;
            b.MPCost = 30;
            b.Element = Monster.ElementType.Lightning;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Blood Boil";
            b.Damage = 40;
            b.IsMagic = true;
            b.MPCost = 5;
            b.Element = Monster.ElementType.Water;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Psychic Shock";
            b.Element = Monster.ElementType.Lightning;
            b.Damage = 55;
            b.IsMagic = true;
            b.MPCost = 15;
            CombatAbilities[b.Name] = b;
 
            // Whirlpool appears only in a PlayerAbilities list. Its IsMagic and MPCost are never
            // used there, because the summon path ignores MP.
            b = new CombatAbility();
            b.Name = "Whirlpool";
            b.Element = Monster.ElementType.Water;
            b.Damage = 130;
            b.Frequency = 30;
            b.IsMagic = true;
            b.MPCost = 50;
            CombatAbilities[b.Name] = b;
 
            m1 = new Monster();
            m1.Name = "Brain In A Jar";
            m1.MaxHP = 450;
            m1.MaxMP = 50;
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Lightning Storm"], CombatAbilities["Blood Boil"], CombatAbilities["Psychic Shock"] };
            m1.PlayerAbilities = new List<CombatAbility> { CombatAbilities["Lightning Storm"], CombatAbilities["Whirlpool"] };
 
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/BrainInJar");
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Water, Monster.ElementType.Lightning };
            m1.WeakElements = new List<Monster.ElementType> { Monster.ElementType.Poison, Monster.ElementType.Ice };
            m1.XP = 2500;
            m1.Gold = 56;
            Monsters[m1.Name] = m1;
 
            b = new CombatAbility();
            b.Name = "Quicksand";
            b.Damage = 80;
            b.Element = Monster.ElementType.Earth;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Salt of the Earth";
            b.Damage = 60;
            b.IsMagic = true;
            b.MPCost = 5;
            b.Element = Monster.ElementType.Water;
            CombatAbilities[b.Name] = b;
 
            m1 = new Monster();
            m1.Name = "Inversion Man";
            m1.MaxHP = 1100;
            m1.MaxMP = 50;
            m1.Boss = 3;
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Quicksand"], CombatAbilities["Salt of the Earth"] };
            m1.PlayerAbilities = new List<CombatAbility> { };
 
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/Inversion");
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Earth, Monster.ElementType.Water };
            m1.WeakElements = new List<Monster.ElementType> { Monster.ElementType.Wind, Monster.ElementType.Ice };
            m1.XP = 5000;
            m1.Gold = 200;
            Monsters[m1.Name] = m1;
 
            b = new CombatAbility();
            b.Name = "Snowballs";
            b.Damage = 55;
            b.Element = Monster.ElementType.Ice;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Stick Hands";
            b.Damage = 40;
            b.Element = Monster.ElementType.Earth;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Freeze Ray";
            b.Damage = 90;
            b.Element = Monster.ElementType.Ice;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Avalanche";
            b.Element = Monster.ElementType.Earth;
            b.Damage = 120;
            CombatAbilities[b.Name] = b;
 
            m1 = new Monster();
            m1.Name = "Snowman";
            m1.MaxHP = 350;
            m1.MaxMP = 50;
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Snowballs"], CombatAbilities["Stick Hands"] };
            m1.PlayerAbilities = new List<CombatAbility> { CombatAbilities["Freeze Ray"], CombatAbilities["Avalanche"] };
 
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/Snowman");
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Ice, Monster.ElementType.Earth };
            m1.WeakElements = new List<Monster.ElementType> { Monster.ElementType.Fire, Monster.ElementType.Water };
            m1.XP = 1500;
            m1.Gold = 36;
            Monsters[m1.Name] = m1;
 
            b = new CombatAbility();
            b.Name = "Flame Feet";
            b.Damage = 160;
            b.Element = Monster.ElementType.Fire;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Spinner";
            b.Damage = 130;
            b.Element = Monster.ElementType.Wind;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Fire Hands";
            b.Damage = 290;
            b.Element = Monster.ElementType.Fire;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Dust Storm";
            b.Element = Monster.ElementType.Wind;
            b.Damage = 230;
            CombatAbilities[b.Name] = b;
 
            // Defense 150 floors most plain attacks at 1 damage: with Attack 100, the roll of 85
            // to 114 minus 150 is negative and becomes 1. Spells and summons skip Defense.
            m1 = new Monster();
            m1.Name = "Hover Dude";
            m1.MaxHP = 350;
            m1.Defense = 150;
            m1.MaxMP = 50;
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Flame Feet"], CombatAbilities["Spinner"] };
            m1.PlayerAbilities = new List<CombatAbility> { CombatAbilities["Fire Hands"], CombatAbilities["Dust Storm"] };
 
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/HoverJerk");
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Fire, Monster.ElementType.Wind };
            m1.WeakElements = new List<Monster.ElementType> { Monster.ElementType.Earth, Monster.ElementType.Poison };
            m1.XP = 9500;
            m1.Gold = 135;
            Monsters[m1.Name] = m1;
 
            b = new CombatAbility();
            b.Name = "Vengeance Juice";
            b.Damage = 150;
            b.Element = Monster.ElementType.Water;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Stink Eye";
            b.Damage = 200;
            b.Element = Monster.ElementType.Fire;
            CombatAbilities[b.Name] = b;
 
            // Every element named in this file is in its strong list, so elemental spells and
            // summons deal 0.3 times their roll. Inferno (400) rolls 360 to 439 and lands for 108
            // to 131.
            m1 = new Monster();
            m1.Name = "Angry Sludge";
            m1.MaxHP = 3000;
            m1.MaxMP = 50;
            m1.Boss = 4;
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Vengeance Juice"], CombatAbilities["Stink Eye"] };
            m1.PlayerAbilities = new List<CombatAbility> { };
 
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/AngrySludge");
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Poison, Monster.ElementType.Water, Monster.ElementType.Earth, Monster.ElementType.Fire, Monster.ElementType.Ice, Monster.ElementType.Lightning, Monster.ElementType.Wind };
            m1.WeakElements = new List<Monster.ElementType> { };
            m1.XP = 20000;
            m1.Gold = 500;
            Monsters[m1.Name] = m1;
 
            b = new CombatAbility();
            b.Name = "Poison Tongue";
            b.Damage = 200;
            b.Element = Monster.ElementType.Poison;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Drool";
            b.Damage = 250;
            b.Frequency = 75;
            b.Element = Monster.ElementType.Water;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Plague";
            b.Damage = 470;
            b.Element = Monster.ElementType.Poison;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Holy Water";
            b.Element = Monster.ElementType.Water;
            b.Damage = 330;
            CombatAbilities[b.Name] = b;
 
            m1 = new Monster();
            m1.Name = "King Perp";
            m1.MaxHP = 1600;
            m1.MaxMP = 50;
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Poison Tongue"], CombatAbilities["Drool"] };
            m1.PlayerAbilities = new List<CombatAbility> { CombatAbilities["Plague"], CombatAbilities["Holy Water"] };
 
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/King");
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Poison, Monster.ElementType.Water };
            m1.WeakElements = new List<Monster.ElementType> { Monster.ElementType.Fire, Monster.ElementType.Ice };
            m1.XP = 33000;
            m1.Gold = 220;
            Monsters[m1.Name] = m1;
 
            // Mana Burst is a Magma Bot attack and a Destructoid summon ability. Magma Bot can
            // cast it only while its MP is at least 100, and its MaxMP is 200.
            b = new CombatAbility();
            b.Name = "Mana Burst";
            b.Damage = 600;
            b.IsMagic = true;
            b.MPCost = 100;
            b.Frequency = 20;
            b.Element = Monster.ElementType.Fire;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Overload";
            b.Damage = 250;
            b.Frequency = 75;
            b.Element = Monster.ElementType.Lightning;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Missile Launch";
            b.Damage = 380;
            b.Element = Monster.ElementType.Fire;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Flame Thrower";
            b.Damage = 300;
            b.Element = Monster.ElementType.Fire;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Artillery";
            b.Element = Monster.ElementType.Lightning;
            b.Damage = 550;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Space Laser";
            b.Element = Monster.ElementType.Lightning;
            b.Damage = 650;
            CombatAbilities[b.Name] = b;
 
            m1 = new Monster();
            m1.Name = "Destructoid";
            m1.MaxHP = 2500;
            m1.MaxMP = 100;
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Overload"], CombatAbilities["Missile Launch"], CombatAbilities["Flame Thrower"] };
            m1.PlayerAbilities = new List<CombatAbility> { CombatAbilities["Mana Burst"], CombatAbilities["Artillery"], CombatAbilities["Space Laser"] };
 
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/Robot");
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Fire, Monster.ElementType.Lightning }; 
            m1.XP = 50000;
            m1.Gold = 500;
            Monsters[m1.Name] = m1;
 
            b = new CombatAbility();
            b.Name = "Parade of Bulls";
            b.Damage = 250;
            b.Frequency = 100;
            b.Element = Monster.ElementType.Earth;
            CombatAbilities[b.Name] = b;
 
            b = new CombatAbility();
            b.Name = "Renegade of Junk";
            b.Damage = 550;
            b.Element = Monster.ElementType.Fire;
            CombatAbilities[b.Name] = b;
 
            // Rare is read only in the dungeon encounter path. A rare pick survives a second roll
            // only on 0 to 20 (21 in 100) and is otherwise replaced by the party's first entry.
            m1 = new Monster();
            m1.Name = "Rage the Machine";
            m1.Rare = true;
            m1.MaxHP = 2000;
            m1.MaxMP = 50;
            // Frequency 100 beats every roll from 0 to 99, so as the only ability it is always
            // chosen.
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Parade of Bulls"] };
            m1.PlayerAbilities = new List<CombatAbility> { CombatAbilities["Renegade of Junk"] };
 
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/RageTheMachine");
            m1.StrongElements = new List<Monster.ElementType> {};
            m1.WeakElements = new List<Monster.ElementType> { };
            m1.XP = 45000;
            m1.Gold = 250;
            Monsters[m1.Name] = m1;
 
            b = new CombatAbility();
            b.Name = "Magma Laser";
            b.Element = Monster.ElementType.Lightning;
            b.Damage = 450;
            CombatAbilities[b.Name] = b;
 
            // Boss 5 ties this fight to Boss5 and to the WorldBoss5 object. It is started directly
            // from the template when that object is investigated.
            m1 = new Monster();
            m1.Name = "Magma Bot";
            m1.Rare = true;
            m1.MaxHP = 10000;
            m1.MaxMP = 200;
            m1.Boss = 5;
            m1.Abilities = new List<CombatAbility> { CombatAbilities["Mana Burst"], CombatAbilities["Overload"], CombatAbilities["Missile Launch"],
                CombatAbilities["Flame Thrower"], CombatAbilities["Magma Laser"] };
            m1.PlayerAbilities = new List<CombatAbility> { };
 
            m1.Image = Content.Load<Texture2D>("Graphics/Monsters/MagmaBot");
            m1.StrongElements = new List<Monster.ElementType> { Monster.ElementType.Fire };
            m1.WeakElements = new List<Monster.ElementType> { Monster.ElementType.Ice, Monster.ElementType.Water };
            m1.XP = 100000;
            m1.Gold = 5000;
            Monsters[m1.Name] = m1;
 
            // Read after every template above has been registered.
            MonsterCount = Monsters.Count() - 5;
 
 
            // Zone rectangles are X, Y, Width, Height, and Rectangle.Contains excludes the right
            // and bottom edges. This zone covers x 90 to 899 and y 1950 to 3389. The next zone
            // starts at x 900, so neighbouring zones do not both contain a point.
            List<Monster> party = new List<Monster>();
            party.Add(Monsters["Sludge"]);
            Rectangle zone = new Rectangle(90, 1950, 810, 1440);
            Zones[zone] = party;
 
            zone = new Rectangle(900, 1860, 420, 1620);
            party = new List<Monster>();
            party.Add(Monsters["Sludge"]);
            party.Add(Monsters["Bat Outta Hell"]);
            Zones[zone] = party;
 
            zone = new Rectangle(1320, 2040, 600, 1410);
            party = new List<Monster>();
            party.Add(Monsters["Sludge"]);
            party.Add(Monsters["Bat Outta Hell"]);
            Zones[zone] = party;
 
            zone = new Rectangle(1920, 2340, 240, 1080);
            party = new List<Monster>();
            party.Add(Monsters["Bat Outta Hell"]);
            party.Add(Monsters["Sad Ghost"]);
            Zones[zone] = party;
            // normalcave reuses the same list object as the zone above, so both tables draw Bat
            // Outta Hell and Sad Ghost.
            DungeonZones["normalcave"] = party;
            
            zone = new Rectangle(2160, 2430, 480, 1110);
            party = new List<Monster>();
            party.Add(Monsters["Bat Outta Hell"]);
            party.Add(Monsters["Sad Ghost"]);
            Zones[zone] = party;
 
            zone = new Rectangle(2640, 2460, 900, 1080);
            party = new List<Monster>();
            party.Add(Monsters["Sad Ghost"]);
            party.Add(Monsters["Mecha Bot"]);
            Zones[zone] = party;
 
            zone = new Rectangle(2760, 1950, 780, 510);
            party = new List<Monster>();
            party.Add(Monsters["Mecha Bot"]);
            party.Add(Monsters["Tree Killer"]);
            Zones[zone] = party;
 
            // No new list is made here. This zone and the tower dungeon share the Mecha Bot and
            // Tree Killer list from the zone before.
            zone = new Rectangle(2940, 1290, 600, 660);
            Zones[zone] = party;
            DungeonZones["tower"] = party;
 
            zone = new Rectangle(3090, 900, 450, 390);
            party = new List<Monster>();
            party.Add(Monsters["Tree Killer"]);
            party.Add(Monsters["Siren"]);
            Zones[zone] = party;
 
            zone = new Rectangle(3180, 720, 360, 180);
            Zones[zone] = party;
 
            zone = new Rectangle(3120, 120, 420, 600);
            Zones[zone] = party;
 
            zone = new Rectangle(2730, 120, 390, 630);
            party = new List<Monster>();
            party.Add(Monsters["Siren"]);
            party.Add(Monsters["Psychic Rat"]);
            Zones[zone] = party;
 
            zone = new Rectangle(2700, 750, 450, 270);
            Zones[zone] = party;
 
            zone = new Rectangle(2550, 1020, 540, 270);
            Zones[zone] = party;
 
            zone = new Rectangle(2490, 1290, 450, 660);
            Zones[zone] = party;
 
            zone = new Rectangle(2160, 1860, 600, 600);
            party = new List<Monster>();
            party.Add(Monsters["Psychic Rat"]);
            party.Add(Monsters["Not Ready"]);
            Zones[zone] = party;
 
            zone = new Rectangle(1890, 1890, 270, 450);
            Zones[zone] = party;
 
            zone = new Rectangle(1110, 1080, 1380, 840);
            party = new List<Monster>();
            party.Add(Monsters["Snowman"]);
            party.Add(Monsters["Not Ready"]);
            Zones[zone] = party;
 
            // A dungeon-only party, not attached to any rectangle.
            party = new List<Monster>();
            party.Add(Monsters["Brain In A Jar"]);
            party.Add(Monsters["Snowman"]);
            DungeonZones["snowcave"] = party;
 
            zone = new Rectangle(30, 120, 1260, 1170);
            party = new List<Monster>();
            party.Add(Monsters["Hover Dude"]);
            party.Add(Monsters["Blockhead"]);
            Zones[zone] = party;
 
            zone = new Rectangle(90, 1290, 1020, 360);
            party = new List<Monster>();
            party.Add(Monsters["Brain In A Jar"]);
            party.Add(Monsters["Blockhead"]);
            Zones[zone] = party;
 
            zone = new Rectangle(120, 1650, 480, 300);
            party = new List<Monster>();
            party.Add(Monsters["Brain In A Jar"]);
            party.Add(Monsters["Blockhead"]);
            Zones[zone] = party;
 
            zone = new Rectangle(1320, 180, 690, 870);
            party = new List<Monster>();
            party.Add(Monsters["King Perp"]);
            party.Add(Monsters["Hover Dude"]);
            Zones[zone] = party;
 
            zone = new Rectangle(2010, 30, 540, 900);
            party = new List<Monster>();
            party.Add(Monsters["Destructoid"]);
            party.Add(Monsters["King Perp"]);
            Zones[zone] = party;
 
            // Rage the Machine is last, and its Rare reroll falls back to party[0], Destructoid.
            // With three entries it appears in about 1/3 × 21/100, or 7%, of lavacave encounters.
            party = new List<Monster>();
            party.Add(Monsters["Destructoid"]);
            party.Add(Monsters["King Perp"]);
            party.Add(Monsters["Rage the Machine"]);
            DungeonZones["lavacave"] = party;
 
            // Must stay last: it initializes the components and then calls LoadContent.
            base.Initialize();
        }
 
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
 
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Loaded before menuSystem.LoadContent and before any Draw, which both use it.
            font = Content.Load<SpriteFont>(@"Fonts/Texture");
            DebugBox = Content.Load<Texture2D>(@"Graphics/DebugBox");
 
            MainMenuTex = Content.Load<Texture2D>("Graphics/MainMenu");
 
            // Lets the menu system load its own assets before any menu is created in Update.
            menuSystem.LoadContent(this.Content);
 
            // Starts at the origin with scale 2.0, the value Update restores whenever no zoom is
            // playing.
            camera = new Camera2D(this.graphics, new Vector2(0.0f, 0.0f), 2.0f);
 
            OpenedChest = Content.Load<Texture2D>(@"Tiles/OpenChest");
            ClosedChest = Content.Load<Texture2D>(@"Tiles/ClosedChest");
 
            Pow = Content.Load<Texture2D>(@"Graphics/Pow");
 
            // Five credit pages in order.
            Credits.Add(Content.Load<Texture2D>(@"Graphics/Credits1"));
            Credits.Add(Content.Load<Texture2D>(@"Graphics/Credits2"));
            Credits.Add(Content.Load<Texture2D>(@"Graphics/Credits3"));
            Credits.Add(Content.Load<Texture2D>(@"Graphics/Credits4"));
            Credits.Add(Content.Load<Texture2D>(@"Graphics/Credits5"));
 
            s_attack = Content.Load<SoundEffect>("Sound/Attack");
            s_blip1 = Content.Load<SoundEffect>("Sound/blip3");
            s_blip2 = Content.Load<SoundEffect>("Sound/Blip4");
            s_capture = Content.Load<SoundEffect>("Sound/capture");
            s_failed = Content.Load<SoundEffect>("Sound/failed");
            s_hit = Content.Load<SoundEffect>("Sound/hit");
            s_magic = Content.Load<SoundEffect>("Sound/magic");
            s_magic2 = Content.Load<SoundEffect>("Sound/magic2");
            s_monster = Content.Load<SoundEffect>("Sound/monster");
            s_potion = Content.Load<SoundEffect>("Sound/potion");
            s_menu = Content.Load<SoundEffect>("Sound/Blip6");
            s_buy = Content.Load<SoundEffect>("Sound/buy");
            s_find = Content.Load<SoundEffect>("Sound/Blip5");
            s_inn = Content.Load<SoundEffect>("Sound/inn");
            s_levelup = Content.Load<SoundEffect>("Sound/LevelUp2");
 
            m_dungeon  = Content.Load<Song>("Music/dungeon");
            m_fight = Content.Load<Song>("Music/fight");
            m_menu = Content.Load<Song>("Music/menu");
            m_town = Content.Load<Song>("Music/town");
            m_world = Content.Load<Song>("Music/world");
            m_snow = Content.Load<Song>("Music/snow");
 
            // The title screen starts with menu music. PlayMapMusic takes over once a game starts
            // or loads.
            MediaPlayer.Play(m_menu);
            MediaPlayer.Volume = 0.35f;
 
            // Only the three named tiles are registered, each a 30 by 30 frame animation.
            GridTileset currTileset = new GridTileset();
            currTileset.tiles.Add("Default", new GridTile(new Animation(Content.Load<Texture2D>("Tiles/tile1"), 0.2f, true, 30, 30)));
            currTileset.tiles.Add("River", new GridTile(new Animation(Content.Load<Texture2D>("Tiles/tile2"), 0.2f, true, 30, 30)));
            currTileset.tiles.Add("Bridge", new GridTile(new Animation(Content.Load<Texture2D>("Tiles/tile3"), 0.2f, true, 30, 30)));
 
            tileSets.Add("Outside", currTileset);
 
            // Builds outside1 now, so the title-screen camera update has map dimensions before New
            // Game or a load replaces the map.
            worldMap = new WorldMap(Content, this.graphics, "outside1", collisionGridSize);
 
            // Initialize Player
            player1 = new Player(new Animation(Content.Load<Texture2D>("Players/PlayerUp"), 0.2f, true, 30, 30), new Vector2(500.0f, 3000.0f), collisionGridSize, 1);
 
            // The Player constructor takes the up-facing animation; the other facings are attached
            // afterwards. Every frame is 30 by 30, and the edge-warp test in Update uses this
            // FrameWidth.
            player1.right = new Animation(Content.Load<Texture2D>("Players/PlayerRight"), 0.2f, true, 30, 30);
            player1.down = new Animation(Content.Load<Texture2D>("Players/PlayerDown"), 0.2f, true, 30, 30);
            player1.left = new Animation(Content.Load<Texture2D>("Players/PlayerLeft"), 0.2f, true, 30, 30);
 
            // A 5 by 5 target animation, started on its player here.
            investigateTex = new Animation(Content.Load<Texture2D>("Players/target"), 0.2f, true, 5, 5);
            investigateTexPlayer.PlayAnimation(investigateTex);
        }
 
        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }
 
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Re-read every frame, because warps, loads and respawns replace worldMap. The camera
            // and collision code below use this cached map.
            currentGridMap = worldMap.currentGridMap();
 
            // Cleared each frame, so it only ever holds the key of an object investigated this
            // frame.
            debugMessage = "";
 
            {
                // Read once per frame and compared with previousKeyboard for edge-triggered keys.
                // Escape exits at any time, including on the title screen.
                KeyboardState currKeyboard = Keyboard.GetState();
 
                if (currKeyboard.IsKeyDown(Keys.Escape))
                {
                    this.Exit();
                }
 
                //Player 1
                player1.previousGamepad = player1.currentGamepad;
                // The previous pad state was saved just above, so MenuSystem.ButtonPressed can
                // detect presses rather than held buttons.
                player1.currentGamepad = GamePad.GetState(player1.playerIndex);
 
                // Birdseye sets 300. After the decrement, 299 to 241 ease the scale from 2.0
                // toward 1.5 (299 gives 2 − 0.5 × 1/60 ≈ 1.992). Values 240 to 60 hold 1.5, and 59
                // down to 0 ease back: 59 gives about 1.508, 0 gives 2.0.
                if (ZoomAnimation > 0)
                {
                    ZoomAnimation--;
                    if (ZoomAnimation < 60)
                    {
                        camera.scale = 2.0f - 0.5f * (ZoomAnimation / 60.0f);
                    }
                    else if (ZoomAnimation > 240)
                    {
                        camera.scale = 2.0f - 0.5f * ((300 - ZoomAnimation) / 60.0f);
                    }
                    else
                    {
                        camera.scale = 1.5f;
                    }
                    // The camera is updated here in both branches because the play branch updates
                    // it again only when no menu is open.
                    camera.Update(gameTime, player1.drawPosition, new Vector2(currentGridMap.mapWidth, currentGridMap.mapHeight),
                        new Vector2(graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight), true);
 
                }
                else
                {
                    camera.scale = 2.0f;
                    camera.Update(gameTime, player1.drawPosition, new Vector2(currentGridMap.mapWidth, currentGridMap.mapHeight),
                        new Vector2(graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight), true);
                }
 
                // Title-screen branch. Only the fader, the main menu and the async load run here,
                // never combat or movement.
                if (OnMain)
                {
                    Fade.Update(gameTime);
                    if (!menuSystem.HasMenus())
                    {
                        // Pads are polled from One to Four, and the first pressing A or Start
                        // becomes player1's index. F1 selects pad One, because the loop breaks on
                        // its first pass. A missing or guest profile opens the sign-in guide.
                        for (PlayerIndex p = PlayerIndex.One; p <= PlayerIndex.Four; p++)
                        {
                            if (GamePad.GetState(p).Buttons.A == ButtonState.Pressed ||
                                GamePad.GetState(p).Buttons.Start == ButtonState.Pressed ||
                                Keyboard.GetState().IsKeyDown(Keys.F1))
                            {
                                player1.playerIndex = p;
                                menuSystem.Menus["MainMenu"] = new Menus.MainMenu(760, 156);
                                if (Gamer.SignedInGamers[player1.playerIndex] == null || Gamer.SignedInGamers[player1.playerIndex].IsGuest)
                                {
                                    Guide.ShowSignIn(1, false);
                                }
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Menu actions on the title screen are ignored until the fade finishes, so
                        // a confirm during a fade is dropped.
                        List<Menus.MenuAction> MenuActions = menuSystem.Update(gameTime, player1.previousGamepad, player1.currentGamepad, previousKeyboard, currKeyboard);
                        if (MenuActions != null && Fade.Complete())
                        {
                            foreach (Menus.MenuAction mAction in MenuActions)
                            {
                                if (mAction.MenuName == "MainMenu" && mAction.Command == Menus.MenuSystem.Command.Confirm)
                                {
                                    switch (mAction.Option.Name)
                                    {
                                        case "Quit":
                                            this.Exit();
                                            break;
                                        // The guard flag and the Guide check keep a second confirm
                                        // from starting another selector. When a connected device
                                        // is already held, no selector is shown and the stored
                                        // earlier result is used for the completion check below.
                                        case "Load Game":
                                            if (!Guide.IsVisible && GameLoadRequested == false)
                                            {
                                                GameLoadRequested = true;
                                                if (device == null || !device.IsConnected)
                                                {
                                                    device = null;
                                                    result = StorageDevice.BeginShowSelector(player1.playerIndex, null, null);
                                                }
                                            }
                                            break;
                                        // Resets the static Character and the boss flags, rebuilds
                                        // outside1, and places the player at (500, 3000), the spot
                                        // LoadContent uses. The fight counters restart with a
                                        // next-fight distance of 200 to 499, since Rand.Next
                                        // excludes 500.
                                        case "New Game":
                                            Character = new Character();
                                            Boss1 = false;
                                            Boss2 = false;
                                            Boss3 = false;
                                            Boss4 = false;
                                            Boss5 = false;
                                            worldMap = new WorldMap(Content, this.graphics, "outside1", collisionGridSize);
                                            player1.drawPosition = new Vector2(500f, 3000f);
                                            player1.lastExit = new Vector2(500f, 3000f);
                                            player1.previousPosition = player1.drawPosition;
                                            player1.lastFightPosition = player1.drawPosition;
                                            player1.nextFightDistance = Rand.Next(200, 500);
                                            player1.lastFightDistance = 0;
                                            OpenedChests = new List<string>() { };
 
                                            // The 60-frame fade-in also holds movement and
                                            // investigation until it completes.
                                            Fade.In(60);
 
                                            mAction.MenuObject.Close();
                                            OnMain = false;
                                            PlayMapMusic();
 
                                            DefaultDialog("The world is overrun with monsters!  The strongest of them haunt bridges and block passages of travel.^POnly you have the ability to capture monsters to aid you in battle.  It lies with you to defeat them, to make the world safe once again.");
 
                                            break;
                                        case "Credits":
                                            mAction.MenuObject.OpenSubMenu(new Menus.CreditsMenu(150, 50));
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    // Polled every title-screen frame until the selector, or the stored earlier
                    // result, reports completion.
                    if (GameLoadRequested == true)
                    {
                        if (result.IsCompleted || result.CompletedSynchronously)
                        {
                            GameLoadRequested = true;
                            bool ValidLoad = false;
 
                            // Loading needs a signed-in, non-guest profile. Otherwise a dialog
                            // opens and ValidLoad stays false, which skips every storage step
                            // below.
                            if (Gamer.SignedInGamers[player1.playerIndex] == null || Gamer.SignedInGamers[player1.playerIndex].IsGuest)
                            {
                                menuSystem.Menus["MainMenu"].OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("You must be signed in to save or load a game.")));
                            }
                            else
                            {
                                ValidLoad = true;
                            }
 
                            // An InvalidOperationException from ending the selector is reported
                            // with the no-save dialog and leaves device null.
                            if (ValidLoad && device == null)
                            {
                                try
                                {
                                    device = StorageDevice.EndShowSelector(result);
                                }
                                catch (InvalidOperationException)
                                {
                                    menuSystem.Menus["MainMenu"].OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("No save game exists on the selected storage device.")));
                                    device = null;
                                }
                            }
                            // Without a connected device, the else branch below shows the no-save
                            // dialog.
                            if (ValidLoad && device != null && device.IsConnected)
                            {
                                // Blocks this frame until the container named MonsterKing opens.
                                // Save uses the same container and file name, so the two must
                                // change together.
                                result = device.BeginOpenContainer("MonsterKing", null, null);
                                result.AsyncWaitHandle.WaitOne();
                                StorageContainer container = device.EndOpenContainer(result);
                                result.AsyncWaitHandle.Close();
 
                                string filename = "savegame.sav";
 
                                // Check to see whether the save exists.
                                if (!container.FileExists(filename))
                                {
                                    // If not, dispose of the container and return.
                                    menuSystem.Menus["MainMenu"].OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("No save game exists on the selected storage device.")));
                                    container.Dispose();
                                }
                                else
                                {
                                    // Open the file.
                                    Stream stream = container.OpenFile(filename, FileMode.Open);
 
                                    // Read the data from the file.
                                    XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                                    // Each SaveGameData field missing from the file keeps its
                                    // default value.
                                    SaveGameData data = (SaveGameData)serializer.Deserialize(stream);
 
                                    // Close the file.
                                    stream.Close();
 
                                    // Dispose the container.
                                    container.Dispose();
 
                                    // The boss flags are restored first, because GridMap reads them while it
                                    // builds outside1.
                                    Boss1 = data.Boss1;
                                    Boss2 = data.Boss2;
                                    Boss3 = data.Boss3;
                                    Boss4 = data.Boss4;
                                    Boss5 = data.Boss5;
                                    // The saved WorldLevel decides the map, so a load can start
                                    // inside a town or dungeon.
                                    worldMap = new WorldMap(Content, this.graphics, data.WorldLevel, collisionGridSize);
                                    player1.drawPosition = data.Position;
                                    player1.lastExit = data.LastExit;
 
                                    // Fields are written into the existing static Character, not a
                                    // new instance.
                                    Character.Armor = data.Armor;
                                    Character.BaseAttack = data.BaseAttack;
                                    Character.WeaponAttack = data.WeaponAttack;
                                    Character.Defense = data.Defense;
                                    Character.Gold = data.Gold;
                                    Character.HP = data.HP;
                                    Character.Level = data.Level;
                                    // Magic takes the deserialized list itself, while Monsters and
                                    // OpenedChests below are copied into new lists.
                                    Character.Magic = data.Magic;
                                    Character.MaxHP = data.MaxHP;
                                    Character.MaxMP = data.MaxMP;
                                    Character.Monsters = new List<string>(data.Monsters);
                                    Character.MP = data.MP;
                                    Character.Potions = data.Potions;
                                    Character.Weapon = data.Weapon;
                                    Character.XP = data.XP;
 
                                    OpenedChests = new List<string>(data.OpenedChests);
 
                                    // The fight counters restart from the loaded position, so an
                                    // encounter does not fire as soon as play resumes.
                                    player1.lastFightPosition = player1.drawPosition;
                                    player1.nextFightDistance = Rand.Next(200, 500);
                                    player1.lastFightDistance = 0;
 
                                    // Defeated bosses and their fire objects are removed again;
                                    // GridMap has already left them out of outside1.
                                    if (Boss1)
                                    {
                                        worldMap.currentGridMap().RemoveCollidableItem("WorldBoss1Fire1");
                                        worldMap.currentGridMap().RemoveCollidableItem("WorldBoss1");
                                        worldMap.currentGridMap().RemoveCollidableItem("WorldBoss1Fire2");
                                    }
                                    if (Boss2)
                                    {
                                        worldMap.currentGridMap().RemoveCollidableItem("WorldBoss2Fire1");
                                        worldMap.currentGridMap().RemoveCollidableItem("WorldBoss2");
                                    }
                                    if (Boss3)
                                    {
                                        worldMap.currentGridMap().RemoveCollidableItem("WorldBoss3Fire1");
                                        worldMap.currentGridMap().RemoveCollidableItem("WorldBoss3");
                                    }
                                    if (Boss4)
                                    {
                                        worldMap.currentGridMap().RemoveCollidableItem("WorldBoss4");
                                    }
                                    if (Boss5)
                                    {
                                        worldMap.currentGridMap().RemoveCollidableItem("WorldBoss5");
                                    }
                                    // The main menu may be absent if no menu was opened, so it is
                                    // closed only when present.
                                    if (menuSystem.Menus.Keys.Contains("MainMenu"))
                                    {
                                        menuSystem.Menus["MainMenu"].Close();
                                    }
                                    Fade.In(60);
                                    OnMain = false;
                                    PlayMapMusic();
                                }
                            }
                            else if (ValidLoad)
                            {
                                menuSystem.Menus["MainMenu"].OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("No save game exists on the selected storage device.")));
                            }
 
                            // Cleared on every completed attempt, whether the load succeeded or
                            // failed, so Load Game can be chosen again.
                            GameLoadRequested = false;
                        }
 
                    }
                }
                else
                {
                    // Play branch. CombatMonster being non-null means a fight is in progress.
                    if (CombatMonster != null)
                    {
                        // While the countdown runs, no combat input or result is processed.
                        if (CombatAnimation > 0)
                        {
                            CombatAnimation--;
                            // During the encounter transition a new 10-frame fade-in starts each
                            // time the previous one ends, so the screen flashes repeatedly over
                            // the 30 frames.
                            if (CombatStatus == CombatMode.Transition && Fade.Complete())
                            {
                                Fade.In(10);
                            }
                            // At 0 the animation's state moves on. Transition builds the combat
                            // menu, Action becomes Result, and MonsterAction becomes
                            // MonsterResult.
                            if (CombatAnimation == 0)
                            {
                                PetMonster = null;
                                if (CombatStatus == CombatMode.Transition)
                                {
                                    // Force is set on the combat menu, and its first dialog
                                    // announces the enemy. Input waits for that dialog to close,
                                    // because the command handler acts only on CombatMenu
                                    // confirms.
                                    menuSystem.Menus["CombatMenu"] = new Menus.CombatMenu(0, 0, Character, CombatMonster);
                                    menuSystem.Menus["CombatMenu"].Force = true;
                                    menuSystem.Menus["CombatMenu"].OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("You encounter a " + CombatMonster.Name + "!")));
                                    CombatStatus = CombatMode.Input;
                                }
                                else if (CombatStatus == CombatMode.Action)
                                {
                                    CombatStatus = CombatMode.Result;
                                }
                                else if (CombatStatus == CombatMode.MonsterAction)
                                {
                                    CombatStatus = CombatMode.MonsterResult;
                                }
                                
                            }
                            else
                            {
                                // At frame 15 of a summon, when Draw shows the pet at its furthest
                                // point, the flash reflects the element match. Weak gives red,
                                // strong a faint yellow, and neutral a stronger yellow.
                                if (PetMonster!=null)
                                {
                                    if (CombatAnimation == 15)
                                    {
                                        if (CombatMonster.WeakElements.Contains(PlayerAction.Element))
                                        {
                                            CombatFade.In(15, Color.Red);
                                        }
                                        else if (CombatMonster.StrongElements.Contains(PlayerAction.Element))
                                        {
                                            CombatFade.In(10, Color.Yellow * 0.3f);
                                        }
                                        else
                                        {
                                            CombatFade.In(6, Color.Yellow * 0.5f);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Result waits until the player's action dialog is closed, because
                            // every action opens one on the combat menu.
                            if (CombatStatus == CombatMode.Result && !menuSystem.Menus["CombatMenu"].SubMenus.Any())
                            {
                                // check for victory/next attack
                                if (CombatMonster.HP <= 0)
                                {
                                    // Rewards are added before the level check. A capture arrives
                                    // here too, with HP 0, and is paid the same way.
                                    Character.Gold += CombatMonster.Gold;
                                    Character.XP += CombatMonster.XP;
                                    // At 999999999 XP a forced kill-screen dialog and a green fade
                                    // replace the normal outcome, and CombatStatus is left
                                    // unchanged on this path.
                                    if (Character.XP >= 999999999)
                                    {
                                        Menus.DialogMenu KillScreen = new Menus.DialogMenu(290, 430, new World.Dialog("K I L L    S C R E E N"));
                                        KillScreen.Force = true;
                                        Fade.Out(30, Color.Green*0.75f);
                                        menuSystem.Menus["KillScreen"] = KillScreen;
                                    }
                                    else if (Character.XP >= Character.NextLevel[Character.Level])
                                    {
                                        // NextLevel is indexed by the current Level. Reaching it
                                        // routes through LevelUp, which raises Level by one, and
                                        // then on to Win.
                                        CombatStatus = CombatMode.LevelUp;
                                    }
                                    else
                                    {
                                        CombatStatus = CombatMode.Win;
                                    }
                                    // Boss numbers 1 to 5 each set their flag and give the name of
                                    // the map object to remove.
                                    if (CombatMonster.Boss > 0)
                                    {
                                        string bossName = "";
                                        if (CombatMonster.Boss == 1)
                                        {
                                            Boss1 = true;
                                            bossName = "WorldBoss1";
                                        }
                                        if (CombatMonster.Boss == 2)
                                        {
                                            Boss2 = true;
                                            bossName = "WorldBoss2";
                                        }
                                        if (CombatMonster.Boss == 3)
                                        {
                                            Boss3 = true;
                                            bossName = "WorldBoss3";
                                        }
                                        if (CombatMonster.Boss == 4)
                                        {
                                            Boss4 = true;
                                            bossName = "WorldBoss4";
                                        }
                                        if (CombatMonster.Boss == 5)
                                        {
                                            Boss5 = true;
                                            bossName = "WorldBoss5";
                                        }
 
                                        // Remove from world after victory
                                        InteractiveObject Object = worldMap.currentGridMap().interactiveList[bossName];
                                        worldMap.currentGridMap().interactiveList.Remove(bossName);
                                        worldMap.currentGridMap().NonWalkable.Remove(Object);
                                        worldMap.currentGridMap().DrawGround.Remove(Object);
                                        worldMap.currentGridMap().collisionMap.removeCollisionMap(Object.drawPosition, Object.collisionMap);
 
                                        // Fire1 and Fire2 objects are optional per boss, so each
                                        // is checked before removal.
                                        if (worldMap.currentGridMap().interactiveList.ContainsKey(bossName+"Fire1"))
                                        {
                                            Object = worldMap.currentGridMap().interactiveList[bossName + "Fire1"];
                                            worldMap.currentGridMap().interactiveList.Remove(bossName + "Fire1");
                                            worldMap.currentGridMap().NonWalkable.Remove(Object);
                                            worldMap.currentGridMap().DrawGround.Remove(Object);
                                            worldMap.currentGridMap().collisionMap.removeCollisionMap(Object.drawPosition, Object.collisionMap);
                                        }
 
                                        if (worldMap.currentGridMap().interactiveList.ContainsKey(bossName + "Fire2"))
                                        {
                                            Object = worldMap.currentGridMap().interactiveList[bossName + "Fire2"];
                                            worldMap.currentGridMap().interactiveList.Remove(bossName + "Fire2");
                                            worldMap.currentGridMap().NonWalkable.Remove(Object);
                                            worldMap.currentGridMap().DrawGround.Remove(Object);
                                            worldMap.currentGridMap().collisionMap.removeCollisionMap(Object.drawPosition, Object.collisionMap);
                                        }
                                    }
                                    // The victory dialog also replaces window slot 2 of the combat
                                    // menu, and Win or LevelUp wait for it to close.
                                    Menus.DialogMenu WinMenu = new Menus.DialogMenu(290, 430, new World.Dialog("You were victorious!  You acquired " + CombatMonster.XP + " experience points and " + CombatMonster.Gold + " gold!"));
                                    menuSystem.Menus["CombatMenu"].OpenSubMenu(WinMenu);
                                    menuSystem.Menus["CombatMenu"].Windows[2] = WinMenu.Windows[0];
                                }
                                else
                                {
                                    // The monster's turn starts in the same frame as its
                                    // selection, with a 30-frame animation before MonsterResult.
                                    CombatStatus = CombatMode.MonsterAction;
                                    CombatAnimation = 30;
 
                                    // One roll from 0 to 99 is shared by all of the monster's
                                    // abilities; each with Frequency above it becomes a candidate.
                                    int Luck = Rand.Next(100);
 
                                    List<CombatAbility> possibleAbilities = new List<CombatAbility>();
                                    foreach (CombatAbility cAbility in CombatMonster.Abilities)
                                    {
                                        if (cAbility.Frequency > Luck)
                                        {
                                            possibleAbilities.Add(cAbility);
                                        }
                                    }
 
                                    // With no candidates the first ability is used. This is also
                                    // why every Abilities list needs at least one entry.
                                    if (possibleAbilities.Count() == 0)
                                    {
                                        // just use the base attack, no luck for other stuff...
                                        MonsterAction = CombatMonster.Abilities[0];
                                    }
                                    else if (possibleAbilities.Count() == 1)
                                    {
                                        MonsterAction = possibleAbilities[0];
                                    }
                                    else
                                    {
                                        int abilityIndex = Rand.Next(possibleAbilities.Count());
                                        MonsterAction = possibleAbilities[abilityIndex];
                                    }
 
                                    string damageText = "";
                                    bool NotEnoughMagic = false;
                                    // The text is composed in parts. A monster with MPCost 0 reads
                                    // "Sludge attacks with Splash for 2 damage!", and an
                                    // affordable spell reads "… casts the spell Shock! It hits for
                                    // 8 damage!".
                                    if (!MonsterAction.IsMagic)
                                    {
                                        damageText = CombatMonster.Name + " attacks with " + MonsterAction.Name;
                                    }
                                    else
                                    {
                                        damageText = CombatMonster.Name + " casts the spell " + MonsterAction.Name;
                                    }
                                    // Only MP-costing abilities are checked. When unaffordable,
                                    // the turn deals no damage and skips the flash, but the state
                                    // still advances.
                                    if (MonsterAction.MPCost > 0)
                                    {
                                        if (MonsterAction.MPCost > CombatMonster.MP)
                                        {
                                            damageText += ", but does not have enough MP!";
                                            NotEnoughMagic = true;
                                        }
                                        else
                                        {
                                            damageText += "! It hits";
                                            CombatMonster.MP -= MonsterAction.MPCost;
                                        }
                                    }
                                    if (MonsterAction.Damage > 0 && !NotEnoughMagic)
                                    {
                                        // Damage is 0.85 to 1.15 times Damage, truncated, minus
                                        // the player's Defense, with a minimum of 1. Wave (14)
                                        // against Defense 4: the roll of 11 to 16 becomes 7 to 12.
                                        int damage = (int)(MonsterAction.Damage * 0.85f + MonsterAction.Damage * 0.3f * Rand.NextDouble()) - Character.Defense;
                                        if (damage < 1)
                                        {
                                            damage = 1;
                                        }
                                        damageText += " for " + damage + " damage!";
                                        Character.HP -= damage;
                                        if (Character.HP < 0)
                                        {
                                            Character.HP = 0;
                                        }
                                    }
                                    // MonsterResult waits for this dialog to close.
                                    menuSystem.Menus["CombatMenu"].OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog(damageText)));
                                    // Flashes and sounds play only when the ability actually went
                                    // off.
                                    if (!NotEnoughMagic)
                                    {
                                        CombatFade.In(30, Color.Red * 0.6f);
                                        if (MonsterAction.IsMagic)
                                        {
                                            Fade.In(15, Color.Yellow * 0.7f);
                                        }
 
                                        if (MonsterAction.IsMagic)
                                        {
                                            s_magic.Play();
                                        }
                                        else
                                        {
                                            s_hit.Play();
                                        }
                                    }
                                }
                            }
                            else if (CombatStatus == CombatMode.MonsterResult && !menuSystem.Menus["CombatMenu"].SubMenus.Any())
                            {
                                // After the monster's dialog closes, zero HP leads to defeat and
                                // anything else returns the turn to the player.
                                if (Character.HP <= 0)
                                {
                                    // you lost!
                                    Menus.DialogMenu LoseMenu = new Menus.DialogMenu(290, 430, new World.Dialog("You were defeated!"));
                                    menuSystem.Menus["CombatMenu"].OpenSubMenu(LoseMenu);
                                    menuSystem.Menus["CombatMenu"].Windows[2] = LoseMenu.Windows[0];
                                    CombatStatus = CombatMode.GameOver;
                                    // The 180-frame red fade-out must complete before the GameOver
                                    // step below respawns the player.
                                    CombatFade.Out(180, Color.Red);
                                } 
                                else
                                {
                                    // you can go again
                                    CombatStatus = CombatMode.Input;
                                }
                            }
                            else if (CombatStatus == CombatMode.GameOver && !menuSystem.Menus["CombatMenu"].SubMenus.Any() && CombatFade.Complete())
                            {
                                // Respawn: half HP and MP with integer division (MaxHP 45 gives
                                // 22), placement at lastExit, and a rebuilt outside1 map.
                                CombatFade.In(1);
                                Character.HP = Character.MaxHP/2;
                                Character.MP = Character.MaxMP/2;
                                player1.drawPosition = player1.lastExit; // spawn at last exit position
                                player1.ResetFightDistance();
                                camera.position = player1.drawPosition;
                                worldMap = new WorldMap(this.Content, this.graphics, "outside1", collisionGridSize);
                                Fade.In(30, Color.Black);
                                PlayMapMusic();
                                // Run lets the cleanup below close the combat menu in this same
                                // frame, because that check is a separate if rather than an else.
                                CombatStatus = CombatMode.Run;
                            }
                            // A separate if, so a LevelUp set earlier this frame still waits for
                            // the victory dialog to close before applying.
                            if (CombatStatus == CombatMode.LevelUp && !menuSystem.Menus["CombatMenu"].SubMenus.Any())
                            {
                                CombatStatus = CombatMode.Win;
                                Character.Level++;
                                int oldmax = Character.MaxHP;
                                int oldmaxmp = Character.MaxMP;
                                int oldatt = Character.Attack;
                                // New maxima roll 0.95 to 1.05 of the table value: an HPTable
                                // entry of 100 gives 95 to 104. HP and MP are then refilled to the
                                // new maxima.
                                Character.MaxHP = (int)(Character.HPTable[Character.Level] * 0.95f + Character.HPTable[Character.Level] * 0.1f * Rand.NextDouble());
                                Character.MaxMP = (int)(Character.MPTable[Character.Level] * 0.95f + Character.MPTable[Character.Level] * 0.1f * Rand.NextDouble());
                                Character.BaseAttack = Character.AttackTable[Character.Level];
                                Character.HP = Character.MaxHP;
                                Character.MP = Character.MaxMP;
 
                                string gainText = "You gained a level!  HP increased by " + (Character.MaxHP-oldmax) + 
                                    " and MP increased by "+ (Character.MaxMP-oldmaxmp) + "!";
 
                                // The attack gain is reported only when it is positive.
                                if (Character.Attack - oldatt > 0)
                                {
                                    gainText += " Attack increased by " + (Character.Attack - oldatt) + "!";
                                }
                                
                                // A non-empty MagicTable entry for the new level is inserted at
                                // index 0 of Magic, and the message reads it back from there.
                                if( Character.MagicTable[Character.Level]!="")
                                {
                                    Character.Magic.Insert(0,Character.MagicTable[Character.Level]);
                                    gainText += " You learned a new spell, "+Character.Magic[0]+"!";
                                }
                                // Win waits for this dialog to close before the fight ends.
                                Menus.DialogMenu LevelMenu = new Menus.DialogMenu(290, 430, new World.Dialog(gainText));
                                menuSystem.Menus["CombatMenu"].OpenSubMenu(LevelMenu);
                                menuSystem.Menus["CombatMenu"].Windows[2] = LevelMenu.Windows[0];
                                s_levelup.Play();
                            }
                            // Once every dialog is closed, the fight is torn down: the
                            // once-per-fight summon list is cleared and the combat menu is closed.
                            // CombatMonster is nulled last, because the boss test reads it.
                            if (CombatStatus == CombatMode.Run || CombatStatus == CombatMode.Win)
                            {
                                if (!menuSystem.Menus["CombatMenu"].SubMenus.Any())
                                {
                                    Character.UsedMonsters = new List<string>();
                                    menuSystem.Menus["CombatMenu"].Close();
                                    CombatStatus = CombatMode.None;
                                    // Boss fights switched to fight music, so map music is
                                    // restored only after a boss.
                                    if (CombatMonster.Boss > 0)
                                    {
                                        PlayMapMusic();
                                    }
                                    CombatMonster = null;
                                }
                            }
                        }
                    }
                    // Both faders advance every play frame, including while menus are open.
                    Fade.Update(gameTime);
                    CombatFade.Update(gameTime);
 
                    // The ending waits until every menu, including the final dialog, is closed.
                    if (Final == 1 && !menuSystem.Menus.Any())
                    {
                        menuSystem.Menus["FinalMenu"] = new Menus.FinalMenu();
                    }
 
                    // Returns to the title screen with a red fade and menu music. The game state
                    // is kept until New Game or a load.
                    if (Final == 2 && !menuSystem.Menus.Any())
                    {
                        CombatFade.In(0, Color.Red);
                        Fade.In(120, Color.Red);
                        Final = 0;
                        OnMain = true;
                        MediaPlayer.Play(m_menu);
                        MediaPlayer.Volume = 0.35f;
                    }
 
                    // After the inn's fade-out completes, one fade-in starts and the sleep flag
                    // clears.
                    if (sleep && Fade.Complete())
                    {
                        sleep = false;
                        Fade.In(60);
                    }
 
                    // While any menu is open or a fight is active, only menu actions are handled;
                    // the early return below skips movement, encounters and warps.
                    if (menuSystem.HasMenus() || CombatMonster!=null)
                    {
                        List<Menus.MenuAction> MenuActions = menuSystem.Update(gameTime, player1.previousGamepad, player1.currentGamepad, previousKeyboard, currKeyboard);
                        if (MenuActions != null)
                        {
                            foreach (Menus.MenuAction mAction in MenuActions)
                            {
 
                                // Confirms from the World menu open their submenu beside window 1,
                                // 10 pixels to its right.
                                if (mAction.MenuName == "World" && mAction.Command == Menus.MenuSystem.Command.Confirm)
                                {
                                    switch (mAction.Option.Name)
                                    {
                                        case "Magic":
                                            Menus.MagicMenu MagicMenu = new Menus.MagicMenu(
                                                mAction.MenuObject.Windows[1].X + mAction.MenuObject.Windows[1].Width + 10,
                                                mAction.MenuObject.Windows[1].Y,
                                                Character);
                                            mAction.MenuObject.OpenSubMenu(MagicMenu);
                                            break;
                                        case "Monsters":
                                            if (Character.Monsters.Count() == 0)
                                            {
                                                mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("You haven't captured any monsters yet.")));
                                            }
                                            else
                                            {
                                                Menus.MonsterMenu MonsterMenu = new Menus.MonsterMenu(
                                                mAction.MenuObject.Windows[1].X + mAction.MenuObject.Windows[1].Width + 10,
                                                mAction.MenuObject.Windows[1].Y,
                                                Character);
                                                mAction.MenuObject.OpenSubMenu(MonsterMenu);
                                            }
                                            break;
                                    }
                                }
 
                                // Pause choices are ignored while the system Guide is visible.
                                if (mAction.MenuName == "PauseMenu" && mAction.Command == Menus.MenuSystem.Command.Confirm && !Guide.IsVisible)
                                {
                                    // link to next menu
                                    switch (mAction.Option.Name)
                                    {
                                        case "Main Menu":
                                            // The Name set on each ConfirmMenu is what routes its
                                            // Yes or No back to the ConfirmQuit or ConfirmMain
                                            // handlers below.
                                            Menus.ConfirmMenu ConfirmMenu = new Menus.ConfirmMenu(500, 380);
                                            ConfirmMenu.Name = "ConfirmMain";
                                            mAction.MenuObject.OpenSubMenu(ConfirmMenu);
                                            break;
                                        case "How to Play":
                                            Menus.HowToPlayMenu DisplayMenu = new Menus.HowToPlayMenu(150, 50);
                                            mAction.MenuObject.OpenSubMenu(DisplayMenu);
                                            break;
                                        case "Quit":
                                            ConfirmMenu = new Menus.ConfirmMenu(500, 380);
                                            ConfirmMenu.Name = "ConfirmQuit";
                                            mAction.MenuObject.OpenSubMenu(ConfirmMenu);
                                            break;
                                    }
                                }
 
                                // "No" closes only the confirm submenu, leaving the pause menu
                                // open.
                                if (mAction.MenuName == "ConfirmQuit" && mAction.Command == Menus.MenuSystem.Command.Confirm)
                                {
                                    if (mAction.Option.Name == "Yes")
                                    {
                                        this.Exit();
                                    }
                                    else
                                    {
                                        mAction.MenuObject.Close();
                                    }
                                }
 
                                // Returning to the main menu closes the pause menu and sets
                                // OnMain, but the current game state stays in memory.
                                if (mAction.MenuName == "ConfirmMain" && mAction.Command == Menus.MenuSystem.Command.Confirm)
                                {
                                    if (mAction.Option.Name == "Yes")
                                    {
                                        menuSystem.Menus["PauseMenu"].Close();
 
                                        Fade.In(30);
                                        OnMain = true;
                                        MediaPlayer.Play(m_menu);
                                        MediaPlayer.Volume = 0.35f;
                                    }
                                    else
                                    {
                                        mAction.MenuObject.Close();
                                    }
                                }
 
                                // The inn deducts the cost, refills HP and MP, fades out for 60
                                // frames, and sets sleep so the fade back in follows.
                                if (mAction.MenuName == "InnMenu" && mAction.Command == Menus.MenuSystem.Command.Confirm)
                                {
                                    if (mAction.Option.Name == "Yes")
                                    {
                                        Shop Shop = ((Menus.InnMenu)mAction.MenuObject).Shop;
                                        Character.Gold -= Shop.Cost;
                                        mAction.MenuObject.Close();
                                        Character.HP = Character.MaxHP;
                                        Character.MP = Character.MaxMP;
                                        Fade.Out(60);
                                        sleep = true;
                                        s_inn.Play();
                                    }
                                    else
                                    {
                                        mAction.MenuObject.Close();
                                    }
                                }
 
                                // DefaultMerchant opens the ShopMenu only when the item is
                                // stronger and affordable, so the purchase here deducts Cost
                                // without checking Gold again.
                                if (mAction.MenuName == "ShopMenu" && mAction.Command == Menus.MenuSystem.Command.Confirm)
                                {
                                    // Buy the Object
                                    if (mAction.Option.Name == "Yes")
                                    {
                                        Shop Shop = ((Menus.ShopMenu)mAction.MenuObject).Shop;
                                        if (Shop.ItemType == "Weapon")
                                        {
                                            Character.Weapon = Shop.ItemName;
                                            Character.WeaponAttack = Shop.Power;
                                        }
                                        else if (Shop.ItemType == "Armor")
                                        {
                                            Character.Armor = Shop.ItemName;
                                            Character.Defense = Shop.Power;
                                        }
                                        Character.Gold -= Shop.Cost;
                                        mAction.MenuObject.Close();
                                        DefaultDialog("Thank you for your purchase!");
                                        s_buy.Play();
                                    }
                                    else
                                    {
                                        mAction.MenuObject.Close();
                                    }
 
                                }
                                // Combat commands are taken only in the Input state. Confirms
                                // during animations or result dialogs fall through unhandled.
                                if (mAction.MenuName == "CombatMenu" && mAction.Command == Menus.MenuSystem.Command.Confirm && CombatStatus == CombatMode.Input)
                                {
                                    // Combat Decisions
                                    switch (mAction.Option.Name)
                                    {
                                        case "Attack":
                                            CombatStatus = CombatMode.Action;
                                            CombatAnimation = 30;
                                            PlayerAction = CombatAbilities["Attack"];
                                            // Damage is 0.85 to 1.15 times Attack, truncated,
                                            // minus the monster's Defense, with a minimum of 1.
                                            // Attack 20 against Mecha Bot's Defense 5 gives 17 to
                                            // 22, then 12 to 17, because NextDouble never reaches
                                            // 1.
                                            PlayerAction.Damage = (int)(Character.Attack * 0.85f + Character.Attack * 0.3f * Rand.NextDouble()) - CombatMonster.Defense;
 
                                            if (PlayerAction.Damage < 1)
                                            {
                                                PlayerAction.Damage = 1;
                                            }
                                            CombatMonster.HP -= PlayerAction.Damage;
                                            mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("You attack the " + CombatMonster.Name + " for " + PlayerAction.Damage + " damage!")));
                                            s_attack.Play();
                                            break;
                                        // Capture refuses a type already owned and any boss.
                                        // Otherwise it succeeds only below 30% of MaxHP, and a
                                        // failed attempt still spends the turn.
                                        case "Capture":
                                            if (Character.Monsters.Contains(CombatMonster.Name))
                                            {
                                                mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("You've already captured a monster of this type!")));
                                            }
                                            else if (CombatMonster.Boss > 0) {
                                                mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("Can't capture a boss monster!")));
                                            }
                                            else
                                            {
                                                // Sludge (MaxHP 20) must be below 6, so at 5 HP or
                                                // fewer. Success sets HP to 0, so Result treats it
                                                // as a victory.
                                                if (CombatMonster.HP < CombatMonster.MaxHP * 0.30f)
                                                {
                                                    CombatStatus = CombatMode.Action;
                                                    CombatAnimation = 30;
                                                    PlayerAction = CombatAbilities["Capture"];
                                                    mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("You successfully captured " + CombatMonster.Name + "!")));
                                                    Character.Monsters.Insert(0, CombatMonster.Name);
                                                    CombatMonster.HP = 0;
                                                    s_capture.Play();
                                                }
                                                else
                                                {
                                                    CombatStatus = CombatMode.Action;
                                                    CombatAnimation = 30;
                                                    PlayerAction = CombatAbilities["Capture"];
                                                    mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("You attempt to capture the " + CombatMonster.Name + ", but it is still too strong!")));
                                                    s_failed.Play();
                                                }
                                            }
                                            break;
                                        // In combat the spell and monster lists open at fixed
                                        // screen positions rather than beside the World menu.
                                        case "Magic":
                                            Menus.MagicMenu MagicMenu = new Menus.MagicMenu(400, 85, Character);
                                            mAction.MenuObject.OpenSubMenu(MagicMenu);
                                            break;
                                        case "Monsters":
                                            if (Character.Monsters.Count() == 0)
                                            {
                                                mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("You haven't captured any monsters yet.")));
                                            }
                                            else
                                            {
                                                Menus.MonsterMenu MonsterMenu = new Menus.MonsterMenu(400, 85, Character);
                                                mAction.MenuObject.OpenSubMenu(MonsterMenu);
                                            }
                                            break;
                                        // Run always succeeds. The cleanup closes the fight once
                                        // the run dialog is dismissed.
                                        case "Run":
                                            Menus.DialogMenu RunMenu = new Menus.DialogMenu(290, 430, new World.Dialog("You fled the battle!"));
                                            mAction.MenuObject.OpenSubMenu(RunMenu);
                                            menuSystem.Menus["CombatMenu"].Windows[2] = RunMenu.Windows[0];
                                            CombatStatus = CombatMode.Run;
                                            s_failed.Play();
                                            break;
                                    }
                                }
                                // The spell comes from the option's Value. Checks run in order:
                                // out of combat, MP, Birdseye, then damage or heal.
                                if (mAction.MenuName == "MagicMenu" && mAction.Command == Menus.MenuSystem.Command.Confirm)
                                {
                                    CombatAbility spell = (CombatAbility)mAction.Option.Value;
                                    // Outside combat, only WorldAction spells may be cast.
                                    if (CombatMonster == null && !spell.WorldAction)
                                    {
                                        // cant cast attack or healing while not in combat
                                        mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("Can't cast this spell when not in combat.")));
                                    }
                                    else if (spell.MPCost > Character.MP)
                                    {
                                        mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("Not enough MP!")));
                                    }
                                    else if (spell.Name == "Birdseye")
                                    {
                                        // can cast the birdseye spell unless you're in a town or dungeon
                                        if (CombatMonster != null)
                                        {
                                            mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("Can't cast this spell while in combat!")));
                                        } else if (worldMap.Level != "outside1")
                                        {
                                            mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("Can't cast this spell while in a town or dungeon!")));
                                        } else
                                        {
                                            // Spends MP, starts the 300-frame zoom handled at the
                                            // top of Update, and closes the World menu, so Update
                                            // reaches normal play while the zoom runs.
                                            Character.MP -= spell.MPCost;
                                            ZoomAnimation = 300;
                                            menuSystem.Menus["World"].Close();
                                            s_magic.Play();
                                        }
                                    }
                                    else
                                    {
                                        // Only outside combat is a heal at full HP refused. In
                                        // combat it still spends MP and the turn.
                                        if (spell.Heal > 0 && Character.HP >= Character.MaxHP && CombatMonster==null)
                                        {
                                            if (CombatMonster == null)
                                            {
                                                mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("Your hit points are already full!")));
                                            }
                                        }
                                        else
                                        {
                                            // MP is spent before the effect, and in combat the
                                            // turn becomes Action with a 30-frame animation.
                                            Character.MP -= spell.MPCost;
                                            if (CombatMonster != null)
                                            {
                                                CombatStatus = CombatMode.Action;
                                                CombatAnimation = 30;
                                                PlayerAction = spell;
                                            }
                                            if (spell.Damage > 0 && CombatMonster != null)
                                            {
                                                CombatFade.In(15, Color.Yellow*0.5f);
                                                string MagicText = "You cast the spell " + spell.Name;
                                                // The roll is 0.9 to 1.1 times Damage, truncated,
                                                // and the monster's Defense is not subtracted.
                                                int damage = (int)(spell.Damage * 0.9f + spell.Damage * 0.2f * Rand.NextDouble());
                                                if (CombatMonster.StrongElements.Contains(spell.Element))
                                                {
                                                    MagicText += ", but " + CombatMonster.Name + " is strong against " + spell.Element + "! Hit for ";
                                                    // Strong cuts damage to 30%. Water (52) on Sludge
                                                    // rolls 46 to 57 and lands for 13 to 17.
                                                    damage = (int)(damage * 0.3f);
                                                    CombatFade.In(15, Color.Yellow*0.25f);
                                                }
                                                else if (CombatMonster.WeakElements.Contains(spell.Element))
                                                {
                                                    MagicText += "! " + CombatMonster.Name + " is weak against " + spell.Element + "! Hit for ";
                                                    // Weak raises damage by half: a roll of 10 becomes
                                                    // 15.
                                                    damage = (int)(damage * 1.5f);
                                                    CombatFade.In(15, Color.Yellow);
                                                }
                                                else
                                                {
                                                    MagicText += "! It hits for ";
                                                }
                                                if (damage < 1) { 
                                                    damage = 1;
                                                }
                                                CombatMonster.HP -= damage;
                                                MagicText += damage + " damage!";
                                                mAction.MenuObject.Close();
                                                menuSystem.Menus["CombatMenu"].OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog(MagicText)));
                                                s_magic.Play();
                                            }
                                            else if (spell.Heal > 0)
                                            {
                                                if (Character.HP >= Character.MaxHP && CombatMonster == null)
                                                {
                                                    Character.MP += spell.MPCost;
                                                    mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("Your hit points are already full!")));
                                                }
                                                else
                                                {
                                                    // Heal 40 (Adept Heal) restores 36 to 43 and is
                                                    // capped at MaxHP.
                                                    int healAmount = (int)(spell.Heal * 0.9f + spell.Heal * 0.2f * Rand.NextDouble());
                                                    Character.HP += healAmount;
 
                                                    if (Character.HP > Character.MaxHP)
                                                    {
                                                        Character.HP = Character.MaxHP;
                                                    }
                                                    CombatFade.In(30, Color.White*0.5f);
 
                                                    // In combat the magic menu closes, and the message
                                                    // goes on the combat menu, where Result waits for
                                                    // it.
                                                    if (CombatMonster != null)
                                                    {
                                                        mAction.MenuObject.Close();
                                                        menuSystem.Menus["CombatMenu"].OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("You cast the spell " + spell.Name + " and heal yourself for " + healAmount + " hit points.")));
                                                        s_magic2.Play();
                                                    }
                                                    else
                                                    {
                                                        // Outside combat the magic menu stays open, and its
                                                        // options are refreshed for the new MP.
                                                        mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("You cast the spell " + spell.Name + " and heal yourself for " + healAmount + " hit points.")));
                                                        ((Menus.MagicMenu)mAction.MenuObject).UpdateOptions();
                                                        s_magic2.Play();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // Summons are allowed only in combat, once per monster type per
                                // fight.
                                if (mAction.MenuName == "MonsterMenu" && mAction.Command == Menus.MenuSystem.Command.Confirm)
                                {
                                    string MonsterName = (string)mAction.Option.Value;
                                    // The pet is the registry template itself, not a new Monster.
                                    // Its stats are only read here.
                                    Monster Monster = Monsters[MonsterName];
                                    if (CombatMonster == null)
                                    {
                                        mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("You have to be in combat to summon a monster.")));
                                    }
                                    else if (Character.UsedMonsters.Contains(MonsterName))
                                    {
                                        mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("This monster has already been summoned during this fight.")));
                                    }
                                    else
                                    {
                                        // Recorded before the attack, so the same type cannot be
                                        // summoned again until the fight's cleanup clears the
                                        // list.
                                        Character.UsedMonsters.Add(MonsterName);
                                        int Luck = Rand.Next(100);
                                        List<CombatAbility> possibleAbilities = new List<CombatAbility>();
                                        CombatAbility useAbility = null;
                                        // The same 0 to 99 Frequency roll as monster turns, over
                                        // the pet's PlayerAbilities. With no candidates, the first
                                        // entry is used.
                                        foreach (CombatAbility cAbility in Monster.PlayerAbilities)
                                        {
                                            if (cAbility.Frequency > Luck)
                                            {
                                                possibleAbilities.Add(cAbility);
                                            }
                                        }
 
                                        if (possibleAbilities.Count() == 0)
                                        {
                                            // just use the base attack, no luck for other stuff...
                                            useAbility = Monster.PlayerAbilities[0];
                                        }
                                        else if (possibleAbilities.Count() == 1)
                                        {
                                            useAbility = possibleAbilities[0];
                                        }
                                        else
                                        {
                                            int abilityIndex = Rand.Next(possibleAbilities.Count());
                                            useAbility = possibleAbilities[abilityIndex];
                                        }
 
                                        CombatStatus = CombatMode.Action;
                                        CombatAnimation = 30;
                                        PlayerAction = useAbility;
                                        PetMonster = Monster; // used for animation 
                                        string damageText = "Your pet " + MonsterName + " attacks with " + useAbility.Name;
                                        int damage = useAbility.Damage;
                                        // A pet never hits for less than 75% of the player's
                                        // Attack. Goo (6) with Attack 20 is raised to 15, then
                                        // rolls 13 to 16 before the element multiplier.
                                        if (damage < Character.Attack * 0.75)
                                        {
                                            damage = (int)(Character.Attack * 0.75f);
                                        }
                                        // The spread is 0.9 to 1.1. Defense is not subtracted, but
                                        // strong and weak elements apply as for spells.
                                        damage = (int)(damage * 0.9f + damage * 0.2f * Rand.NextDouble());
                                        if (CombatMonster.StrongElements.Contains(useAbility.Element))
                                        {
                                            damageText += ", but " + CombatMonster.Name + " is strong against " + useAbility.Element + "! Hit for ";
                                            damage = (int)(damage * 0.3f);
                                        }
                                        else if (CombatMonster.WeakElements.Contains(useAbility.Element))
                                        {
                                            damageText += "! " + CombatMonster.Name + " is weak against " + useAbility.Element + "! Hit for ";
                                            damage = (int)(damage * 1.5f);
                                        }
                                        else
                                        {
                                            damageText += "! It hits for ";
                                        }
                                        if (damage < 1)
                                        {
                                            damage = 1;
                                        }
                                        CombatMonster.HP -= damage;
                                        damageText += damage + " damage!";
                                        mAction.MenuObject.Close();
                                        menuSystem.Menus["CombatMenu"].OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog(damageText)));
                                        s_attack.Play();
                                    }
                                }
                                // Matched by option name, so a "Potion" option in any menu is
                                // handled here, in combat or not.
                                if (mAction.Option != null && mAction.Option.Name == "Potion" && mAction.Command == Menus.MenuSystem.Command.Confirm)
                                {
                                    // In combat a potion is taken only in the Input state; other
                                    // confirms are ignored.
                                    if (CombatMonster != null && CombatStatus != CombatMode.Input)
                                    {
                                        // wait until input state...
                                    }
                                    else
                                    {
                                        if (Character.Potions == 0)
                                        {
                                            mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("You don't have any potions.")));
                                        }
                                        else
                                        {
                                            if (CombatMonster == null && Character.HP >= Character.MaxHP)
                                            {
                                                mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("Your hit points are already full!")));
                                            }
                                            else
                                            {
                                                if (CombatMonster != null)
                                                {
                                                    CombatStatus = CombatMode.Action;
                                                    CombatAnimation = 30;
                                                    PlayerAction = CombatAbilities["Potion"];
                                                }
 
                                                // A potion heals half of MaxHP with integer
                                                // division, capped. With MaxHP 45 and HP 30, it adds
                                                // 22 and caps HP at 45, while the message still says
                                                // 22.
                                                int healAmount = Character.MaxHP / 2;
                                                Character.HP += healAmount;
                                                if (Character.HP > Character.MaxHP)
                                                {
                                                    Character.HP = Character.MaxHP;
                                                }
                                                // The count is checked above, so it never goes below
                                                // zero here.
                                                Character.Potions--;
                                                CombatFade.In(30, Color.Blue);
                                                mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("You use a potion! You are healed for " + healAmount + " HP.")));
                                                s_potion.Play();
                                            }
                                        }
                                    }
                                }
                                // Matched by option name from any menu. Trial mode refuses, and
                                // the guard flag prevents a second save while one is pending.
                                if (mAction.Option != null && mAction.Option.Name == "Save" && mAction.Command == Menus.MenuSystem.Command.Confirm)
                                {
                                    if (Guide.IsTrialMode)
                                    {
                                        mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("Saving is disabled in trial mode.  Press X to buy!")));
                                    }
                                    else if (!Guide.IsVisible && GameSaveRequested == false)
                                    {
                                        GameSaveRequested = true;
                                        mAction.MenuObject.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("Saving...")));
                                        // The selector opens only when no connected device is
                                        // held; otherwise the held device is reused directly.
                                        if (device == null || !device.IsConnected)
                                        {
                                            device = null;
                                            result = StorageDevice.BeginShowSelector(player1.playerIndex, null, null);
                                        }
                                    }
                                }
                            
                            }
                        }
 
                        // Runs each frame while a save is pending, even if the triggering menu has
                        // closed.
                        if (GameSaveRequested == true)
                        {
                            // result.IsCompleted covers a freshly shown selector. device != null
                            // covers a device kept from earlier, for which no selector was
                            // started.
                            if (result.IsCompleted || device != null)
                            {
                                if (device == null)
                                {
                                    // A cancelled selector leaves device null, which skips the
                                    // write below and just clears the request.
                                    device = StorageDevice.EndShowSelector(result);
                                }
 
                                SignedInGamer aGamer = Gamer.SignedInGamers[player1.playerIndex];
                                // A missing or guest profile cannot save; clearing device forces a
                                // new selector on the next attempt.
                                if (aGamer == null || aGamer.IsGuest)
                                {
                                    //Player can't save!
                                    KeyValuePair<string, Menus.Menu> firstmenu = menuSystem.Menus.First();
                                    firstmenu.Value.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("You must be signed in to save or load a game.")));
                                    device = null;
                                }
                                // The container name and file name match the load code, so the two
                                // must stay in step.
                                if (device != null && device.IsConnected)
                                {
                                    StorageContainer container = null;
                                    Stream stream = null;
                                    try
                                    {
                                        // Opens the container synchronously, blocking this frame
                                        // until it is ready.
                                        result = device.BeginOpenContainer("MonsterKing", null, null);
                                        result.AsyncWaitHandle.WaitOne();
 
                                        container = device.EndOpenContainer(result);
                                        result.AsyncWaitHandle.Close();
 
                                        string filename = "savegame.sav";
 
                                        // Check to see whether the save exists.
                                        if (container.FileExists(filename))
                                            // Delete it so that we can create one fresh.
                                            container.DeleteFile(filename);
 
                                        // Create the file.
                                        stream = container.CreateFile(filename);
 
                                        // Only the public fields of SaveGameData are written.
                                        XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
 
                                        SaveGameData data = new SaveGameData();
 
                                        // Position and LastExit are world pixels on the current
                                        // level. Reloading rebuilds that level by name.
                                        data.WorldLevel = worldMap.Level;
                                        data.Position = player1.drawPosition;
                                        data.LastExit = player1.lastExit;
                                        data.Armor = Character.Armor;
                                        data.BaseAttack = Character.BaseAttack;
                                        data.WeaponAttack = Character.WeaponAttack;
                                        data.Defense = Character.Defense;
                                        data.Gold = Character.Gold;
                                        data.HP = Character.HP;
                                        data.Level = Character.Level;
                                        // Magic is passed by reference, while Monsters and
                                        // OpenedChests are copied into new lists.
                                        data.Magic = Character.Magic;
                                        data.MaxHP = Character.MaxHP;
                                        data.MaxMP = Character.MaxMP;
                                        data.Monsters = new List<string>(Character.Monsters);
                                        data.MP = Character.MP;
                                        data.Potions = Character.Potions;
                                        data.Weapon = Character.Weapon;
                                        data.XP = Character.XP;
                                        data.OpenedChests = new List<string>(OpenedChests);
                                        data.Boss1 = Boss1;
                                        data.Boss2 = Boss2;
                                        data.Boss3 = Boss3;
                                        data.Boss4 = Boss4;
                                        data.Boss5 = Boss5;
 
                                        // Serialize the Game data to the file
                                        serializer.Serialize(stream, data);
 
                                        // Menus.First() is the first entry in the dictionary's
                                        // enumeration. That menu's first submenu is closed, which
                                        // removes the "Saving..." dialog when it sits there, and
                                        // "Saved!" opens on the same menu.
                                        KeyValuePair<string, Menus.Menu> firstmenu = menuSystem.Menus.First();
                                        if (firstmenu.Value.SubMenus != null)
                                        {
                                            if (firstmenu.Value.SubMenus.Count() > 0)
                                            {
                                                firstmenu = menuSystem.Menus.First();
                                                firstmenu = firstmenu.Value.SubMenus.First();
                                                firstmenu.Value.Close();
                                            }
                                        }
                                        firstmenu = menuSystem.Menus.First();
                                        firstmenu.Value.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("Saved!")));
                                    }
                                    catch (GamerPrivilegeException)
                                    {
                                        // A profile without save privileges gets a message, and
                                        // the finally block still releases the file and container.
                                        KeyValuePair<string, Menus.Menu> firstmenu = menuSystem.Menus.First();
                                        firstmenu.Value.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("This profile does not have privileges to save a game.")));
                                    }
                                    catch (InvalidOperationException)
                                    {
                                        KeyValuePair<string, Menus.Menu> firstmenu = menuSystem.Menus.First();
                                        firstmenu.Value.OpenSubMenu(new Menus.DialogMenu(290, 430, new World.Dialog("Failed to save the game.")));
                                    }
                                    finally
                                    {
                                        // Closes the file and disposes the container, whether the
                                        // save succeeded or failed.
                                        if (stream != null) stream.Close();
                                        if (container != null) container.Dispose();
                                    }
                                }
                                // Cleared on every completed attempt, so Save can be chosen again.
                                GameSaveRequested = false;
                            }
                        }
 
                        // The keyboard state is stored before this early return, so edge detection
                        // stays correct while menus are open.
                        previousKeyboard = currKeyboard;
                        base.Update(gameTime);
                        return;  // dialog or menus override movement
                    }
 
 
                    // A, NumPad0 or Backspace opens the World menu. It will not open a second
                    // World menu while one exists.
                    if (Menus.MenuSystem.ButtonPressed(player1.previousGamepad, player1.currentGamepad, Buttons.A) || Menus.MenuSystem.KeyPressed(previousKeyboard, currKeyboard, Keys.NumPad0) || Menus.MenuSystem.KeyPressed(previousKeyboard, currKeyboard, Keys.Back))
                    {
                        if (!menuSystem.Menus.ContainsKey("World"))
                        {
                            menuSystem.Menus["World"] = new Menus.WorldMenu(150, 65);
                            s_menu.Play();
                        }
                    }
 
                    // Start, Back or Delete opens the pause menu.
                    if (Menus.MenuSystem.ButtonPressed(player1.previousGamepad, player1.currentGamepad, Buttons.Start) || Menus.MenuSystem.ButtonPressed(player1.previousGamepad, player1.currentGamepad, Buttons.Back) || Menus.MenuSystem.KeyPressed(previousKeyboard, currKeyboard, Keys.Delete))
                    {
                        if (!menuSystem.Menus.ContainsKey("PauseMenu"))
                        {
                            menuSystem.Menus["PauseMenu"] = new Menus.PauseMenu(500, 120);
                            s_menu.Play();
                        }
                    }
 
                    // In trial mode, X opens the marketplace for a Live profile or the sign-in
                    // guide otherwise. The pause menu is opened behind it in both cases.
                    if (Guide.IsTrialMode && Menus.MenuSystem.ButtonPressed(player1.previousGamepad, player1.currentGamepad, Buttons.X))
                    {
                        SignedInGamer aGamer = Gamer.SignedInGamers[player1.playerIndex];
                        if (aGamer!=null && aGamer.IsSignedInToLive)
                        {
                            menuSystem.Menus["PauseMenu"] = new Menus.PauseMenu(500, 120);
                            Guide.ShowMarketplace(player1.playerIndex);
                        } else if (!Guide.IsVisible) {
                            menuSystem.Menus["PauseMenu"] = new Menus.PauseMenu(500, 120);
                            Guide.ShowSignIn(1, false);
                        }
                    }
 
                    // Input is taken only when no fade is running. The keyboard path applies when
                    // an arrow key is held and no menu is open; otherwise ProcessInput handles it.
                    if (Fade.Complete())
                    {
                        if (!menuSystem.HasMenus() &&
                        (currKeyboard.IsKeyDown(Keys.Left) || currKeyboard.IsKeyDown(Keys.Right) || currKeyboard.IsKeyDown(Keys.Up) || currKeyboard.IsKeyDown(Keys.Down)))
                        {
                            player1.ProcessInputKeyboard(previousKeyboard, currKeyboard);
                        }
                        else
                        {
                            player1.ProcessInput(previousKeyboard, currKeyboard);
                        }
                    }
 
                    // CheckEncounter decides when a fight is due. The level then decides which
                    // table supplies the monster, and towns, found in neither table, never start
                    // one.
                    if (player1.CheckEncounter() && enableRandomEncounter)
                    {
                        if (worldMap.Level == "outside1")
                        {
                            foreach (Rectangle rect in Zones.Keys)
                            {
                                // The loop does not stop at a match. Adjacent zones cannot share a
                                // point because Contains excludes the far edges.
                                if (rect.Contains((int)player1.drawPosition.X, (int)player1.drawPosition.Y))
                                {
                                    List<Monster> party = Zones[rect];
                                    // A new Monster is built from a random template in the zone's
                                    // party; Rand.Next(0, Count) gives each entry an equal chance.
                                    CombatMonster = new Monster(party[Rand.Next(0, party.Count())]);
 
                                    // combat begins
                                    CombatStatus = CombatMode.Transition;
                                    CombatAnimation = 30;
                                    s_monster.Play();
                                }
                            }
                        }
                        else if (DungeonZones.ContainsKey(worldMap.Level))
                        {
                            // Dungeons use one party for the whole level, keyed by its name.
                            List<Monster> party = DungeonZones[worldMap.Level];
                            CombatMonster = new Monster(party[Rand.Next(0, party.Count())]);
                            // A Rare pick survives only on a reroll of 0 to 20 and is otherwise
                            // replaced by party[0].
                            if (CombatMonster.Rare)
                            {
                                int rareRoll = Rand.Next(0, 100);
                                if (rareRoll > 20) CombatMonster = new Monster(party[0]);
                            }
                            CombatStatus = CombatMode.Transition;
                            CombatAnimation = 30;
                            s_monster.Play();
                        }
                    }
 
                    // Movement waits for fades, so warps and respawns finish fading in before the
                    // player moves.
                    if (Fade.Complete())
                    {
                        movePlayer();
                    }
 
                    // Every interactive object touching the player's interact box is handled this
                    // frame, and its key chooses the action.
                    if (!menuSystem.HasMenus() && player1.isInvestigating && Fade.Complete())
                    {
                        foreach (KeyValuePair<string, InteractiveObject> entry in currentGridMap.interactiveList)
                        {
                            if (entry.Value.CollideBox(player1.InteractBox()))
                            {
                                debugMessage = entry.Key;
 
                                // Any key starting with ChestWorld is a potion chest. Such keys
                                // match no case in the switch below.
                                if (entry.Key.StartsWith("ChestWorld"))
                                {
                                    DefaultChest(entry.Key, "", "Potion", 0);
                                }
                                // Keys come from the map's interactive objects. Chests, merchants,
                                // inns, dialogs, bosses and the ending are all chosen by these
                                // names.
                                switch (entry.Key)
                                {
                                    case "ChestFirst1":
                                        // DefaultChest takes the chest key, item name, item type
                                        // and power. For Gold the power is the amount.
                                        DefaultChest(entry.Key, "", "Gold", 10);
                                        break;
                                    case "ChestFirst2":
                                        DefaultChest(entry.Key, "", "Potion", 0);
                                        break;
                                    case "ChestFirst3":
                                        DefaultChest(entry.Key, "", "Potion", 0);
                                        break;
                                    
                                    case "FirstWeaponMerchant":
                                        // DefaultMerchant takes the item name, type, power and
                                        // cost. Steel Sword is offered only while WeaponAttack is
                                        // below 2 and Gold is at least 8.
                                        DefaultMerchant("Steel Sword", "Weapon", 2, 8);
                                        break;
 
                                    case "FirstArmorMerchant":
                                        DefaultMerchant("Leather Armor", "Armor", 1, 7);
                                        break;
 
                                    case "FirstInn":
                                        // The argument is the inn's price in gold.
                                        DefaultInn(1);
                                        break;
 
                                    case "FirstGuard1":
                                        DefaultDialog("You aren't allowed into this house, it's much too fancy.");
                                        break;
 
                                    case "FirstGuard2":
                                        DefaultDialog("I sleep on the job a lot, since you really only need one person to guard a door.");
                                        break;
 
                                    case "FirstLakeGuy":
                                        DefaultDialog("Your attack goes up as you gain levels, but your defense doesn't, so be sure to get weapons and armor. ^PBut what do I know, I'm just a guy who stands by a pond.");
                                        break;
 
                                    case "FirstForestGuy":
                                        DefaultDialog("If you get a monster's HP low enough, you can capture them and have them fight for you!");
                                        break;
 
                                    case "FirstGraveGuy":
                                        DefaultDialog("I came to visit my grandfather's grave, but the monsters increased so suddenly, it's too dangerous to return home.^PIf only someone could clear a path across the bridge!");
                                        break;

                                    case "NormalCaveSign":
                                    DefaultDialog("Yes, there is an inn in this cave!  Follow the south tunnel.");
                                    break;
                                    
                                    case "NormalCaveInn":
                                    DefaultInn(3);
                                    break;

                                    case "ChestNormal1":
                                        DefaultChest(entry.Key, "", "Potion", 0);
                                        break;
                                    case "ChestNormal2":
                                        DefaultChest(entry.Key, "", "Gold", 10);
                                        break;
                                    case "ChestNormal3":
                                        DefaultChest(entry.Key, "", "Gold", 20);
                                        break;
                                    case "ChestNormal4":
                                        // Weapon and armour chests equip the item only if it beats
                                        // the current one; otherwise they pay Level × 5 gold.
                                        DefaultChest(entry.Key, "Battle Axe", "Weapon", 5);
                                        break;
                                    case "ChestNormal5":
                                        DefaultChest(entry.Key, "Leather Armor", "Armor", 2);
                                        break;
                                    case "ChestNormal6":
                                        DefaultChest(entry.Key, "Black Scythe", "Weapon", 7);
                                        break;
                                        
                                    case "ChestForest1":
                                        DefaultChest(entry.Key, "Golden Sword", "Weapon", 5);
                                        break;
                                    case "ChestForest2":
                                        DefaultChest(entry.Key, "", "Potion", 0);
                                        break;
                                    case "ChestForest3":
                                        DefaultChest(entry.Key, "", "Gold", 25);
                                        break;
 
                                    case "ForestGreeter":
                                        DefaultDialog("Welcome to our cozy forest town!  Life here is simple and quiet, aside from the life-threatening monsters that surround the town.");
                                        break;
 
                                    case "ForestMerchant":
                                        DefaultMerchant("Craftsman's Armor", "Armor", 4, 60);
                                        break;
 
                                    case "ForestMan":
                                        DefaultDialog("Ayuh, there's an ol' burial ground in them hills.");
                                        break;
 
                                    case "ForestGuard":
                                        DefaultDialog("I heard there are a bunch of people trapped up north.  I wish I could help, but there are a lot of monsters between here and there.");
                                        break;
 
                                    case "ForestInn":
                                        DefaultInn(2);
                                        break;
 
                                    case "TowerInn":
                                        DefaultInn(10);
                                        break;
 
                                    case "ChestTower1":
                                        DefaultChest(entry.Key, "", "Gold", 75);
                                        break;
                                    case "ChestTower2":
                                        DefaultChest(entry.Key, "Ebony Armor", "Armor", 5);
                                        break;
                                    case "ChestTower3":
                                        DefaultChest(entry.Key, "Crimson Cleaver", "Weapon", 15);
                                        break;
 
                                    case "ChestBeach1":
                                        DefaultChest(entry.Key, "", "Gold", 100);
                                        break;
                                    case "ChestBeach2":
                                        DefaultChest(entry.Key, "", "Potion", 0);
                                        break;
                                    case "BeachGreeter":
                                        DefaultDialog("Life on the beach is awesome.  I'd love to surf, but in this world there's no such thing as the internet!  Zing!^PSay, bay the way... if you're here, that must mean the bridge is clear!");
                                        break;
 
                                    case "BeachWatcher":
                                        DefaultDialog("What if our whole universe exists in just a grain of sand on a beach?  Now that I think about it, that is probably the most reasonable explanation of existence.");
                                        break;
 
                                    case "BeachGuard":
                                        DefaultDialog("I've got two fists of steel!  I've also got two legs of cotton candy and a poor sense of balance!");
                                        break;
 
                                    case "BeachInn":
                                        DefaultInn(12);
                                        break;
 
                                    case "BeachMerchantWeapon":
                                        DefaultMerchant("Lunar Katana", "Weapon", 23, 150);
                                        break;
 
                                    case "BeachMerchantArmor":
                                        DefaultMerchant("Diamond Armor", "Armor", 8, 100);
                                        break;
 
                                    case "WorldInn1":
                                        DefaultInn(15);
                                        break;
                                    
                                    case "ChestArmorWorld1":
                                        DefaultChest(entry.Key, "Rock Armor", "Armor", 9);
                                        break;
 
                                    case "WorldInn2":
                                        DefaultInn(150);
                                        break;
 
                                    case "ChestArmorWorld2":
                                        DefaultChest(entry.Key, "Redvein Armor", "Armor", 45);
                                        break;
 
                                    case "ChestWeaponWorld1":
                                        DefaultChest(entry.Key, "Excalibur", "Weapon", 140);
                                        break;
 
                                    case "WorldBoss1":
                                        // Boss objects start a fight from the template directly,
                                        // skipping random encounters, and switch to fight music
                                        // until the cleanup restores map music.
                                        CombatMonster = new Monster(Monsters["Demon Eater"]);
 
                                        CombatStatus = CombatMode.Transition;
                                        CombatAnimation = 30;
                                        MediaPlayer.Play(m_fight);
                                        MediaPlayer.Volume = 0.35f;
                                        break;
                                    case "WorldBoss2":
                                        CombatMonster = new Monster(Monsters["Golden God"]);
 
                                        CombatStatus = CombatMode.Transition;
                                        CombatAnimation = 30;
                                        MediaPlayer.Play(m_fight);
                                        MediaPlayer.Volume = 0.35f;
                                        break;
                                    case "WorldBoss3":
                                        CombatMonster = new Monster(Monsters["Inversion Man"]);
 
                                        CombatStatus = CombatMode.Transition;
                                        CombatAnimation = 30;
                                        MediaPlayer.Play(m_fight);
                                        MediaPlayer.Volume = 0.35f;
                                        break;
                                    case "WorldBoss4":
                                        CombatMonster = new Monster(Monsters["Angry Sludge"]);
 
                                        CombatStatus = CombatMode.Transition;
                                        CombatAnimation = 30;
                                        MediaPlayer.Play(m_fight);
                                        MediaPlayer.Volume = 0.35f;
                                        break;
                                    case "WorldBoss5":
                                        CombatMonster = new Monster(Monsters["Magma Bot"]);
 
                                        CombatStatus = CombatMode.Transition;
                                        CombatAnimation = 30;
                                        MediaPlayer.Play(m_fight);
                                        MediaPlayer.Volume = 0.35f;
                                        break;
                                    
                                    case "ChestSnow1":
                                    case "ChestSnow2":
                                    case "ChestSnow3":
                                        DefaultChest(entry.Key, "", "Potion", 0);
                                        break;
                                    case "ChestSnow4":
                                        DefaultChest(entry.Key, "", "Gold", 250);
                                        break;
                                    case "SnowMerchantWeapon":
                                        DefaultMerchant("Giant's Lance", "Weapon", 45, 600);
                                        break;
                                    case "SnowMerchantArmor":
                                        DefaultMerchant("Cuirassier Armor", "Armor", 15, 500);
                                        break;
                                    case "SnowGreeter":
                                        DefaultDialog("This is the last town, but it is still a long journey to the final dungeon.  If you've been saving your money, now's the time to spend it.");
                                        break;
                                    case "SnowWatcher":
                                        DefaultDialog("Sometimes people ask me if I've lived in this town my entire life. ^PI tell them: No ^S1... not yet.");
                                        break;
                                    case "SnowGuard":
                                        DefaultDialog("Citizens of every town are trapped in a lava pit far north of here.^PIf you could clear a path to them, everyone in the world would be grateful.");
                                        break;
                                    case "SnowInn":
                                        DefaultInn(20);
                                        break;
                                    case "SnowCaveGreeter":
                                        DefaultDialog("No one wants to join my fight club.");
                                        break;
                                    case "SnowCaveInn":
                                        DefaultInn(25);
                                        break;
                                    case "ChestSnowCave1":
                                    case "ChestSnowCave2":
                                        DefaultChest(entry.Key, "", "Potion", 0);
                                        break;
                                    case "ChestSnowCave3":
                                        DefaultChest(entry.Key, "Sword of Mercy", "Weapon", 60);
                                        break;
                                    case "ChestSnowCave4":
                                        DefaultChest(entry.Key, "Mirror Armor", "Armor", 20);
                                        break;
                                    case "ChestSnowCave5":
                                        DefaultChest(entry.Key, "", "Potion", 0);
                                        break;
                                    case "ChestLava1":
                                        DefaultChest(entry.Key, "", "Potion", 0);
                                        break;
                                    case "ChestLava2":
                                        DefaultChest(entry.Key, "Dragonscale Armor", "Armor", 100);
                                        break;
                                    case "LavaMerchant":
                                        DefaultMerchant("Sword of Masamune", "Weapon", 280, 10000);
                                        break;
                                    case "ChestLava3":
                                        DefaultChest(entry.Key, "Seven-Branched Sword", "Weapon", 220);
                                        break;
 
                                    case "FinalPerson1":
                                    case "FinalPerson2":
                                    case "FinalPerson3":
                                    case "FinalPerson4":
                                    case "FinalPerson5":
                                    case "FinalPerson6":
                                        // Music stops and the final dialog opens. Final = 1 makes
                                        // Update open FinalMenu once that dialog closes.
                                        MediaPlayer.Stop();
                                        s_buy.Play();
                                        DefaultDialog("Thank you for defeating the most powerful monsters in the land!  ^P With your help, the number of monsters in the world has been reduced greatly!  The people of the world can survive without calling upon you for help!^P You have truly saved us.^P .^S1 . . . . . . however ... ^PYou have grown too powerful, Monster King. ^PThough it grieves us to do so, we must end your life here.^PW^S3e cannot allow a power greater than the monsters themselves to persist. ^PWe thank you again. But this is your last breath. ^PCitizens, ATTACK! ^P!!! ^P(The mob advances on Monster King.) ^P(^S1Monster King calls upon all monsters to retaliate.)");
                                        // end game
                                        Final = 1;
                                        break;
 
 
 
                                    default:
                                        break;
                                }
 
                            }
                        }
                    }
 
                    //warp player
                    warpPlayer(false);
                    // Maps marked warp send the player to another level when they cross an edge.
                    // Other maps wrap around inside movePlayer instead.
                    if (worldMap.warp)
                    {
                        //edge-of-map warp... allow infinite scrolling worlds...
                        if (player1.drawPosition.X < 0)
                        {
                            warpPlayer(true);
                        }
                        // With mapSize 900, FrameWidth 30 and maxX 4, the warp fires at X >= 3570.
                        if (player1.drawPosition.X >= worldMap.mapSize * worldMap.maxX - player1.animPlayer.Animation.FrameWidth)
                        {
                            warpPlayer(true);
                        }
                        if (player1.drawPosition.Y < 0)
                        {
                            warpPlayer(true);
                        }
                        if (player1.drawPosition.Y >= worldMap.mapSize * worldMap.maxY - player1.animPlayer.Animation.FrameWidth)
                        {
                            warpPlayer(true);
                        }
 
                    }
 
                    // The camera follows the final position after movement and warps.
                    camera.Update(gameTime, player1.drawPosition, new Vector2(currentGridMap.mapWidth, currentGridMap.mapHeight), new Vector2(graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight), true);
                }
                // Reached only when the play branch did not return early for menus, or on the
                // title screen.
                previousKeyboard = currKeyboard;
            }
 
            base.Update(gameTime);
        }
 
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Clears to a fixed sky-blue colour that shows wherever no ground object is drawn.
            GraphicsDevice.Clear(new Color(0, 125, 179));
 
            // The world pass uses the camera transform and FrontToBack sorting, so each sprite's
            // depth value decides overlap.
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, SamplerState.PointClamp, null, RasterizerState.CullNone, null, camera.transform);
 
            // The title screen ends the world batch unused and redraws in screen space:
            // background, menus, then Fade.
            if (OnMain)
            {
                spriteBatch.End();
                spriteBatch.Begin();
                spriteBatch.Draw(MainMenuTex, Vector2.Zero, Color.White);
                menuSystem.Draw(spriteBatch);
                Fade.Draw(spriteBatch);
                spriteBatch.End();
                base.Draw(gameTime);
                return;
            }
 
            // Only ground objects the camera can see are drawn.
            foreach (InteractiveObject drawObject in worldMap.currentGridMap().DrawGround)
            {
                // Objects are positioned relative to the current grid cell, which is shifted by
                // mapSize times the cell's X and Y indices. The player's drawPosition is drawn
                // without this offset.
                Vector2 mapOffset = new Vector2(worldMap.mapSize * worldMap.currentX, worldMap.mapSize * worldMap.currentY);
                if (camera.IsObjectVisible(drawObject.drawPosition + mapOffset, drawObject.animPlayer.Animation.Texture))
                {
                    Texture2D drawTexture = drawObject.animPlayer.Animation.Texture;
                    // An object that is also interactive may be a chest. Its key is found by
                    // scanning interactiveList, and an opened chest is drawn with the open
                    // texture.
                    if (worldMap.currentGridMap().interactiveList.ContainsValue(drawObject))
                    {
                        // opened chests are drawn with the open chest texture
                        foreach (KeyValuePair<string, InteractiveObject> entry in worldMap.currentGridMap().interactiveList)
                        {
                            if (entry.Value == drawObject && entry.Key.StartsWith("Chest") && OpenedChests.Contains(entry.Key))
                            {
                                drawTexture = OpenedChest;
                                break;
                            }
                        }
                    }
                    // The open-chest texture is drawn with the object's own current frame
                    // rectangle.
                    spriteBatch.Draw(drawTexture, drawObject.drawPosition + mapOffset, drawObject.animPlayer.NextRect(gameTime), Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, drawObject.depth);
                }
            }
 
            // Depth 1.0 puts the player in front of every ground object in this sorted batch.
            spriteBatch.Draw(player1.animPlayer.Animation.Texture, player1.drawPosition, player1.animPlayer.NextRect(gameTime), Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
            spriteBatch.End();
 
            // Screen-space pass: the combat flash under the menus, then the menus, the trial
            // notice, the pet animation, and Fade over everything.
            spriteBatch.Begin();
            CombatFade.Draw(spriteBatch);
            menuSystem.Draw(spriteBatch);
 
            // The trial notice is hidden during fights.
            if (Guide.IsTrialMode && CombatMonster == null)
            {
                Menus.Window trialWindow = new Menus.Window(150, 595, 260, 60);
                trialWindow.Draw(spriteBatch, 0, 0);
                spriteBatch.DrawString(font, "Press X to buy!", new Vector2(168.0f, 610.0f), Color.White);
            }
 
            // The pet jumps out and back over 30 frames. frame is 0 at CombatAnimation 30, rises
            // to 15 at CombatAnimation 15, then falls again. Position runs from (460, 280) to
            // (560, 240). Scale shrinks from 1.5 at frame 0 to 1.25 at frame 15.
            if (CombatAnimation > 0 && PetMonster != null)
            {
                // pet monster jumps toward the enemy and back
                float frame = CombatAnimation;
                if (frame > 15.0f)
                {
                    frame = 30.0f - frame;
                }
                Vector2 petPosition = new Vector2(460.0f + 100.0f * (frame / 15.0f), 280.0f - 40.0f * (frame / 15.0f));
                Color petColor = Color.White;
                Vector2 petOrigin = new Vector2(PetMonster.Image.Width / 2, PetMonster.Image.Height / 2);
                float petScale = 1.0f + 0.5f * (30.0f - frame) / 30.0f;
 
                // The impact image shows while CombatAnimation is between 6 and 14, around the
                // furthest point of the jump.
                if (CombatAnimation < 15 && CombatAnimation > 5)
                {
                    spriteBatch.Draw(Pow, new Vector2(575.0f, 200.0f), null, petColor, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
                }
                spriteBatch.Draw(PetMonster.Image, petPosition, null, petColor, 0.0f, petOrigin, petScale, SpriteEffects.None, 1.0f);
            }
 
            // Fade is drawn last so it covers the menus.
            Fade.Draw(spriteBatch);
 
            if (ShowLoadMessage)
            {
                Fade.In(30, Color.Blue * 0.5f);
            }
 
            spriteBatch.End();
 
            base.Draw(gameTime);
        }
 
        /// <summary>
        /// Moves the player along its velocity in unit-length substeps. A velocity of length 2.5
        /// runs the loop at i = 0, 1 and 2, three steps of speed pixels each, with collision
        /// checked after each step. The normalized vector is only used inside the loop, which does
        /// not run when velocity is zero.
        /// </summary>
        private void movePlayer()
        {
            float i = 0.0f;
 
            Vector2 playerVelocity = player1.velocity;
            playerVelocity.Normalize();
            while (i < player1.velocity.Length())
            {
                player1.Move(playerVelocity * player1.speed);
 
                // On maps without edge warps the world wraps. Leaving below X 0 puts the player at
                // mapSize × maxX − 1, and reaching mapSize × maxX puts it at 0; Y works the same
                // with maxY. The camera jumps with the player.
                if (!worldMap.warp)
                {
                    if (player1.drawPosition.X < 0.0f)
                    {
                        player1.drawPosition.X = worldMap.mapSize * worldMap.maxX - 1;
                        camera.position = player1.drawPosition;
                    }
                    if (player1.drawPosition.X >= worldMap.mapSize * worldMap.maxX)
                    {
                        player1.drawPosition.X = 0;
                        camera.position = player1.drawPosition;
                    }
                    if (player1.drawPosition.Y < 0.0f)
                    {
                        player1.drawPosition.Y = worldMap.mapSize * worldMap.maxY - 1;
                        camera.position = player1.drawPosition;
                    }
                    if (player1.drawPosition.Y >= worldMap.mapSize * worldMap.maxY)
                    {
                        player1.drawPosition.Y = 0;
                        camera.position = player1.drawPosition;
                    }
                }
 
                // Each axis is tested against previousPosition and undone on its own, and then the
                // resulting position gets a full collision check.
                if (currentGridMap.collisionMap.CheckForYCollision(player1.previousPosition, player1.collisionMap, player1.drawPosition))
                {
                    player1.MoveBackY();
                }
 
                if (currentGridMap.collisionMap.CheckForXCollision(player1.previousPosition, player1.collisionMap, player1.drawPosition))
                {
                    player1.MoveBackX();
                }
 
                if (currentGridMap.collisionMap.CheckForCollision(player1.drawPosition, player1.collisionMap))
                {
                    player1.MoveBack();
                }
 
                i++;
            }
        }
 
        /// <summary>
        /// Handles both kinds of level change. isWarping latches after a warp and clears only on a
        /// frame when the player stands in no warp box, so arriving on a return warp does not send
        /// the player straight back.
        /// </summary>
        public void warpPlayer(bool edgeOfMapWarp)
        {
            bool WarpFound = false;
            foreach (InteractiveObject warp in currentGridMap.Warps)
            {
                // The player's centre must be inside the box. A box with no targetMap still counts
                // as found, keeping the latch set.
                if (warp.PointInBox(player1.CenterCharacterPosition()))
                {
                    WarpFound = true;
                    // Refreshes currentGridMap at once, so the rest of this frame uses the new
                    // map.
                    if (player1.isWarping == false && warp.targetMap!=null)
                    {
                        worldMap = new WorldMap(Content, this.graphics, warp.targetMap, collisionGridSize);
                        player1.drawPosition = warp.target;
                        player1.isWarping = true;
                        player1.ResetFightDistance();
                        camera.position = player1.drawPosition;
                        currentGridMap = worldMap.currentGridMap();
                        Fade.In(30);
                        PlayMapMusic();
                    }
                }
            }
 
            // warpMap and warpTarget are read from the map being left. The arrival point also
            // becomes lastExit, the respawn point after defeat.
            if (edgeOfMapWarp && worldMap.warpMap != null)
            {
                WarpFound = true;
                player1.drawPosition = worldMap.warpTarget;
                player1.lastExit = worldMap.warpTarget;
                player1.isWarping = true;
                player1.ResetFightDistance();
                camera.position = player1.drawPosition;
                worldMap = new WorldMap(Content, this.graphics, worldMap.warpMap, collisionGridSize);
                Fade.In(30);
                PlayMapMusic();
            }
 
 
            // Clearing the latch only when no box is under the player lets the next warp box
            // entered fire normally.
            if (player1.isWarping == true && !WarpFound)
            {
                player1.isWarping = false;
            }
        }
 
        /// <summary>
        /// Every dialog opened here uses the key DialogMenu, so a second call before the first
        /// closes replaces it.
        /// </summary>
        public void DefaultDialog(string dialog)
        {
            menuSystem.Menus["DialogMenu"] = new Menus.DialogMenu(290, 430, new World.Dialog(dialog));
        }
 
        /// <summary>
        /// Refuses with a dialog when the offered power does not exceed the current WeaponAttack or
        /// Defense, or when cost exceeds Gold. Only otherwise does it open the ShopMenu, whose Yes
        /// is handled in Update. Item types other than Weapon and Armor open nothing.
        /// </summary>
        public void DefaultMerchant(string itemName, string itemType, int power, int cost)
        {
            switch (itemType)
            {
                case "Weapon":
                    if (power <= Character.WeaponAttack)
                    {
                        menuSystem.Menus["DialogMenu"] = new Menus.DialogMenu(290, 430, new World.Dialog("I would try to sell you "+itemName+", but your current weapon is stronger."));
                    }
                    else if (cost > Character.Gold)
                    {
                        menuSystem.Menus["DialogMenu"] = new Menus.DialogMenu(290, 430, new World.Dialog("I would try to sell you " + itemName + ", but at "+cost+" gold, you can't afford it!"));
                    }
                    else
                    {
                        menuSystem.Menus["ShopMenu"] = new Menus.ShopMenu(0, 0, new Shop(itemName, itemType, power, cost));
                    }
                    break;
                case "Armor":
                    if (power <= Character.Defense)
                    {
                        menuSystem.Menus["DialogMenu"] = new Menus.DialogMenu(290, 430, new World.Dialog("I would try to sell you " + itemName + ", but your current armor provides better defense."));
                    }
                    else if (cost > Character.Gold)
                    {
                        menuSystem.Menus["DialogMenu"] = new Menus.DialogMenu(290, 430, new World.Dialog("I would try to sell you " + itemName + ", but at " + cost + " gold, you can't afford it!"));
                    }
                    else
                    {
                        menuSystem.Menus["ShopMenu"] = new Menus.ShopMenu(0, 0, new Shop(itemName, itemType, power, cost));
                    }
                    break;
            }
        }
 
        /// <summary>
        /// Only the cost matters in this Shop; the InnMenu's Yes handler in Update deducts it and
        /// restores HP and MP.
        /// </summary>
        public void DefaultInn(int cost)
        {
            menuSystem.Menus["InnMenu"] = new Menus.InnMenu(0, 0, new Shop("", "", 0, cost));
        }
 
        /// <summary>
        /// Marks the chest opened before giving anything, so any item type, including one matching
        /// no case, is given at most once per chest key.
        /// </summary>
        public void DefaultChest(string chestName, string itemName, string itemType, int power)
        {
            if (OpenedChests.Contains(chestName))
            {
                return;
            }
 
            OpenedChests.Add(chestName);
 
            switch (itemType)
            {
                // Gold is capped at 99999 and potions at 99 after the reward is added.
                case "Gold":
                    menuSystem.Menus["DialogMenu"] = new Menus.DialogMenu(290, 430, new World.Dialog("The chest contained " + power + " gold."));
                    Character.Gold += power;
                    if (Character.Gold > 99999)
                    {
                        Character.Gold = 99999;
                    }
                    s_find.Play();
                    break;
                case "Potion":
                    menuSystem.Menus["DialogMenu"] = new Menus.DialogMenu(290, 430, new World.Dialog("The chest contained a potion."));
                    Character.Potions++;
                    if (Character.Potions > 99)
                    {
                        Character.Potions = 99;
                    }
                    s_find.Play();
                    break;
                case "Weapon":
                    // A weapon chest equips only when its power beats WeaponAttack. The message
                    // shows the old Attack, then BaseAttack plus the new power.
                    if (power > Character.WeaponAttack)
                    {
                        menuSystem.Menus["DialogMenu"] = new Menus.DialogMenu(290, 430, new World.Dialog("The chest contained " + itemName + "! You equip this weapon, raising your attack power from " + Character.Attack + " to " + (Character.BaseAttack + power) + "."));
                        Character.WeaponAttack = power;
                        Character.Weapon = itemName;
                        s_buy.Play();
                    }
                    else
                    {
                        // The consolation is Level × 5 gold, so 20 at level 4, and it is not
                        // capped at 99999 like gold chests.
                        int Reward = Character.Level * 5;
                        menuSystem.Menus["DialogMenu"] = new Menus.DialogMenu(290, 430, new World.Dialog("The chest contained " + itemName + ", but your current weapon is stronger.^PHowever, there was " + (Reward) + " gold at the bottom of the chest."));
                        Character.Gold += Reward;
                    }
                    break;
                case "Armor":
                    if (power > Character.Defense)
                    {
                        menuSystem.Menus["DialogMenu"] = new Menus.DialogMenu(290, 430, new World.Dialog("The chest contained " + itemName + "! You put on the armor, raising your defense power from " + Character.Defense + " to " + power + "."));
                        Character.Defense = power;
                        Character.Armor = itemName;
                        s_buy.Play();
                    }
                    else
                    {
                        int Reward = Character.Level * 5;
                        menuSystem.Menus["DialogMenu"] = new Menus.DialogMenu(290, 430, new World.Dialog("The chest contained " + itemName + ", but your current armor provides better defense.^PHowever, there was " + (Reward) + " gold at the bottom of the chest."));
                        Character.Gold += Reward;
                    }
                    break;
            }
        }
 
        /// <summary>
        /// Chooses music by level name and always sets volume 0.35 with repeat on. outside1 plays
        /// world music, snowtown plays snow music, and any other name containing "town" plays town
        /// music.
        /// </summary>
        public void PlayMapMusic()
        {
            if (worldMap.Level == "outside1")
            {
                MediaPlayer.Play(m_world);
                MediaPlayer.Volume = 0.35f;
                MediaPlayer.IsRepeating = true;
            }
            else if (worldMap.Level == "snowtown")
            {
                MediaPlayer.Play(m_snow);
                MediaPlayer.Volume = 0.35f;
                MediaPlayer.IsRepeating = true;
            }
            else if (worldMap.Level != "snowtown" && worldMap.Level.Contains("town"))
            {
                // Snowtown was already handled, so this branch covers the other town levels.
                MediaPlayer.Play(m_town);
                MediaPlayer.Volume = 0.35f;
                MediaPlayer.IsRepeating = true;
            }
            else
            {
                // Every remaining level, such as normalcave, plays dungeon music.
                MediaPlayer.Play(m_dungeon);
                MediaPlayer.Volume = 0.35f;
                MediaPlayer.IsRepeating = true;
            }
        }
    }
}
