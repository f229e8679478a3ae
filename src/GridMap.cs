/*
 * Builds one level from a level name: it sets the level's pixel size, gives it a collision map and
 * fills the draw, collision, NPC, warp and name-keyed lists with hand-placed objects. The first
 * GridMap constructed also reads a comma-separated grid file into a static world collision map,
 * which the outside1 branch copies rather than changes. After the matching branch runs,
 * CreateCollisionGrid stamps each NonWalkable object's collision data into the level's map.
 * RemoveCollidableItem later takes a keyed object out of the lists and its collision data back out
 * of the map. Boss flags on Game1 decide which boss objects and fires are placed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace WindowsGame1
{
    /// <summary>
    /// Each instance describes the single level named in its constructor call. The instance fields
    /// hold that level's objects and collision map, while worldCollisionMap is static and is shared
    /// by every instance.
    /// </summary>
    class GridMap
    {
        public GridNode[,] grid;
        /// <summary>
        /// These start at 25 and 15 and still hold those values when the shared world collision map
        /// is first built in the constructor. Each level branch then overwrites both with the
        /// level's pixel size, such as 3600 for outside1. It does this before building its
        /// collision map and full-map image, because both take these two values.
        /// </summary>
        public int mapWidth = 25;
        public int mapHeight = 15;
        public int gridSize = 30;//pixel size
        public GridTileset tileset;
        public List<InteractiveObject> interactiveObjects = new List<InteractiveObject>();
        /// <summary>
        /// Objects to draw. The constructor gives full-map ground images depth .2, full-map
        /// collision images depth .3 and placed objects depth .4. RemoveCollidableItem takes
        /// objects out of this list by their interactiveList key.
        /// </summary>
        public List<InteractiveObject> DrawGround = new List<InteractiveObject>();
        /// <summary>
        /// Objects whose drawPosition and collision data CreateCollisionGrid passes to
        /// addCollisionMap. It holds the full-map collision images built with final argument 2 and
        /// the placed objects built with final argument 1.
        /// </summary>
        public List<InteractiveObject> NonWalkable = new List<InteractiveObject>();
        /// <summary>
        /// CreateCollisionGrid passes these to addWalkableMap after NonWalkable. No level branch in
        /// the constructor adds to it.
        /// </summary>
        public List<InteractiveObject> Walkable = new List<InteractiveObject>();
        /// <summary>
        /// Filled only by the town0 and normalcave branches. Each object is stored under the same
        /// key it has in interactiveList. Dictionary.Add throws ArgumentException on a repeated
        /// key.
        /// </summary>
        public Dictionary<string, InteractiveObject> Npcs = new Dictionary<string, InteractiveObject>();
        /// <summary>
        /// Name-keyed lookup of placed objects. RemoveCollidableItem can act only on objects stored
        /// here. Dictionary.Add throws ArgumentException if a key is already present, so every key
        /// must be new within one level's branch.
        /// </summary>
        public Dictionary<string, InteractiveObject> interactiveList = new Dictionary<string, InteractiveObject>();
        /// <summary>
        /// Warp objects, each built with an extra Vector2 and a level name. Only the outside1
        /// branch fills this list.
        /// </summary>
        public List<InteractiveObject> Warps = new List<InteractiveObject>();
        /// <summary>
        /// Defaults to false. The outside1, town0 and firsttown branches set it true, and every
        /// other branch sets it false.
        /// </summary>
        public bool dynamicCollisionMap = false;
        /// <summary>
        /// Taken from the constructor argument and passed to every collision map and
        /// InteractiveObject built here, so it must be set before any of them.
        /// </summary>
        public int collisionGridSize;
        /// <summary>
        /// The current level's map, which CreateCollisionGrid and RemoveCollidableItem write to.
        /// Each level branch replaces it with a new instance, so it does not stay as the shared
        /// world map once a branch has matched.
        /// </summary>
        public TopDown2DCollisionMap collisionMap;
        /// <summary>
        /// Static, so the constructor loads it only while it is null, on the first GridMap built,
        /// and later instances reuse it. The outside1 branch copies its cells into a new map
        /// instead of stamping objects into it.
        /// </summary>
        public static TopDown2DCollisionMap worldCollisionMap;

        /// <summary>
        /// Level names are compared by exact, case-sensitive string equality in a run of separate
        /// if blocks, so at most one branch runs. A name that matches none leaves every list empty,
        /// and CreateCollisionGrid then has nothing to stamp. Content must be able to load
        /// textures, because every branch calls Content.Load. The graphics argument is not read
        /// here.
        /// </summary>
        public GridMap(ContentManager Content, string _level, int _collisionGridSize, GraphicsDeviceManager graphics)
        {
            // This must be set first, because the world collision map and every InteractiveObject
            // below are built with it.
            collisionGridSize = _collisionGridSize;
            // load the whole world collisionmap (World map)
                if (worldCollisionMap == null)
                {
                    // This runs on the first construction whatever the level name, and it sizes
                    // the map with the default 25 and 15. The map is assigned to collisionMap
                    // before loading because LoadCollisionGridFromFile writes into collisionMap
                    // rather than taking a target.
                    collisionMap = new TopDown2DCollisionMap(mapWidth, mapHeight, collisionGridSize);
                    LoadCollisionGridFromFile("worldFull.txt");
                    // The static field keeps this instance. Any matching branch below then assigns
                    // a new map to collisionMap, so the stamping done by CreateCollisionGrid does
                    // not reach the shared copy. If no branch matches on the first construction,
                    // collisionMap still refers to the shared map.
                    worldCollisionMap = collisionMap;
                }
            
            #region WorldMap
                // outside1 is the only branch that starts from the shared world grid. firsttown
                // and the caves and towns other than town0 start from a fresh map, and town0 takes
                // its grid from MapData.
                if (_level == "outside1")
                {
                    // The world image and the world collision map are both built from these 3600
                    // by 3600 pixel values, so they must be set before either one.
                    mapWidth = 3600;
                    mapHeight = 3600;
                    dynamicCollisionMap = true;
                    // A new map is used so that the objects CreateCollisionGrid stamps at the end
                    // land here and not in worldCollisionMap. The Array.Copy that follows treats
                    // both arrays as flat row-major sequences and copies
                    // worldCollisionMap.collisionMap.Length cells. It throws if the destination
                    // holds fewer cells, and cells keep their [y,x] place only when both arrays
                    // have the same row length.
                    collisionMap = new TopDown2DCollisionMap(mapWidth, mapHeight, collisionGridSize);

                    // Copy the whole world collisionmap over
                    Array.Copy(worldCollisionMap.collisionMap, collisionMap.collisionMap, worldCollisionMap.collisionMap.Length);

                    // The whole world image is one object of mapWidth by mapHeight placed at the
                    // origin. It goes only into DrawGround, so it is drawn but adds no collision.
                    InteractiveObject Drawworldmap = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/worldFull"), 0.1f, true, mapWidth, mapHeight), new Vector2(0, 0), collisionGridSize, 0);
                    Drawworldmap.depth = .2f;
                    DrawGround.Add(Drawworldmap);


                    // Draw World using InteractiveObjects
                    InteractiveObject Warp1 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/warp0"), .2f, true, 30, 30), new Vector2(510, 2940), collisionGridSize, new Vector2(60, 400), "firsttown", 0);
                    // Warps use the constructor that also takes a second Vector2 and a level name.
                    // Here (510, 2940) on the world carries "firsttown", a name that has its own
                    // branch below. Each warp goes into DrawGround and Warps only, never
                    // NonWalkable or interactiveList, so it adds no collision and
                    // RemoveCollidableItem cannot find it.
                    Warp1.depth = .4f;
                    DrawGround.Add(Warp1);
                    Warps.Add(Warp1);

                    // Same three steps as Warp1. Every level name given to a warp here has its own
                    // branch in this constructor: normalcave, foresttown, tower, beachtown,
                    // snowtown, snowcave and lavacave.
                    InteractiveObject Warp2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/cavewarp"), .2f, true, 30, 30), new Vector2(1620, 2580), collisionGridSize, new Vector2(200, 770), "normalcave", 0);
                    Warp2.depth = .4f;
                    DrawGround.Add(Warp2);
                    Warps.Add(Warp2);

                    InteractiveObject Warp3 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/warp0"), .2f, true, 30, 30), new Vector2(2340, 3030), collisionGridSize, new Vector2(200, 185), "foresttown", 0);
                    Warp3.depth = .4f;
                    DrawGround.Add(Warp3);
                    Warps.Add(Warp3);

                    InteractiveObject Warp5 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/towerwarp"), .2f, true, 30, 30), new Vector2(2970, 2040), collisionGridSize, new Vector2(300, 800), "tower", 0);
                    Warp5.depth = .4f;
                    DrawGround.Add(Warp5);
                    Warps.Add(Warp5);

                    InteractiveObject Warp6 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/warp0"), .2f, true, 30, 30), new Vector2(3360, 1140), collisionGridSize, new Vector2(550, 760), "beachtown", 0);
                    Warp6.depth = .4f;
                    DrawGround.Add(Warp6);
                    Warps.Add(Warp6);

                    InteractiveObject Warp7 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/warp0"), .2f, true, 30, 30), new Vector2(1740, 1410), collisionGridSize, new Vector2(600, 860), "snowtown", 0);
                    Warp7.depth = .4f;
                    DrawGround.Add(Warp7);
                    Warps.Add(Warp7);

                    InteractiveObject Warp8 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/cavewarp"), .2f, true, 30, 30), new Vector2(2010, 1380), collisionGridSize, new Vector2(150, 70), "snowcave", 0);
                    Warp8.depth = .4f;
                    DrawGround.Add(Warp8);
                    Warps.Add(Warp8);

                    // Warp9 sits near the top of the world at y = 120 and carries "lavacave", the
                    // only branch that places Boss5.
                    InteractiveObject Warp9 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/lavawarp"), .2f, true, 30, 30), new Vector2(2430, 120), collisionGridSize, new Vector2(280, 1750), "lavacave", 0);
                    Warp9.depth = .4f;
                    DrawGround.Add(Warp9);
                    Warps.Add(Warp9);

                    // Chests are built with final argument 1, not the ground image's 0, and go
                    // into interactiveList, NonWalkable and DrawGround. Being in NonWalkable makes
                    // CreateCollisionGrid stamp them into collisionMap, and the key lets
                    // RemoveCollidableItem take them out again.
                    InteractiveObject Chest1 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(270, 2190), collisionGridSize, 1);
                    Chest1.depth = .4f;
                    interactiveList.Add("ChestWorld1", Chest1);
                    NonWalkable.Add(Chest1);
                    DrawGround.Add(Chest1);

                    // Chest2 through Chest9 repeat Chest1's steps at other positions, under the
                    // keys "ChestWorld2" through "ChestWorld9".
                    InteractiveObject Chest2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(1050, 1920), collisionGridSize, 1);
                    Chest2.depth = .4f;
                    interactiveList.Add("ChestWorld2", Chest2);
                    NonWalkable.Add(Chest2);
                    DrawGround.Add(Chest2);

                    InteractiveObject Chest3 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(1380, 3300), collisionGridSize, 1);
                    Chest3.depth = .4f;
                    interactiveList.Add("ChestWorld3", Chest3);
                    NonWalkable.Add(Chest3);
                    DrawGround.Add(Chest3);

                    InteractiveObject Chest4 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(3120, 3450), collisionGridSize, 1);
                    Chest4.depth = .4f;
                    interactiveList.Add("ChestWorld4", Chest4);
                    NonWalkable.Add(Chest4);
                    DrawGround.Add(Chest4);

                    InteractiveObject Chest5 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(3480, 2730), collisionGridSize, 1);
                    Chest5.depth = .4f;
                    interactiveList.Add("ChestWorld5", Chest5);
                    NonWalkable.Add(Chest5);
                    DrawGround.Add(Chest5);

                    InteractiveObject Chest6 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(3450, 2340), collisionGridSize, 1);
                    Chest6.depth = .4f;
                    interactiveList.Add("ChestWorld6", Chest6);
                    NonWalkable.Add(Chest6);
                    DrawGround.Add(Chest6);

                    InteractiveObject Chest7 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(2760, 3030), collisionGridSize, 1);
                    Chest7.depth = .4f;
                    interactiveList.Add("ChestWorld7", Chest7);
                    NonWalkable.Add(Chest7);
                    DrawGround.Add(Chest7);

                    // 30 * 50 gives y = 1500, so this chest stands at (3000, 1500).
                    InteractiveObject Chest8 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(3000, 30 * 50), collisionGridSize, 1);
                    Chest8.depth = .4f;
                    interactiveList.Add("ChestWorld8", Chest8);
                    NonWalkable.Add(Chest8);
                    DrawGround.Add(Chest8);

                    InteractiveObject Chest9 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(2940, 120), collisionGridSize, 1);
                    Chest9.depth = .4f;
                    interactiveList.Add("ChestWorld9", Chest9);
                    NonWalkable.Add(Chest9);
                    DrawGround.Add(Chest9);

                    // From here the variable names and keys differ. Chest11 is stored as
                    // "ChestArmorWorld1", Chest12 as "ChestWorld11", Chest13 as "ChestWorld12",
                    // Chest14 as "ChestWorld13", Chest10 as "ChestArmorWorld2" and Chest15 as
                    // "ChestWeaponWorld1". Lookups and RemoveCollidableItem go by the key only.
                    InteractiveObject Chest11 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(2490, 2460), collisionGridSize, 1);
                    Chest11.depth = .4f;
                    interactiveList.Add("ChestArmorWorld1", Chest11);
                    NonWalkable.Add(Chest11);
                    DrawGround.Add(Chest11);

                    InteractiveObject Chest12 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(1410, 1800), collisionGridSize, 1);
                    Chest12.depth = .4f;
                    interactiveList.Add("ChestWorld11", Chest12);
                    NonWalkable.Add(Chest12);
                    DrawGround.Add(Chest12);

                    InteractiveObject Chest13 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(480, 1890), collisionGridSize, 1);
                    Chest13.depth = .4f;
                    interactiveList.Add("ChestWorld12", Chest13);
                    NonWalkable.Add(Chest13);
                    DrawGround.Add(Chest13);

                    InteractiveObject Chest14 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(120, 210), collisionGridSize, 1);
                    Chest14.depth = .4f;
                    interactiveList.Add("ChestWorld13", Chest14);
                    NonWalkable.Add(Chest14);
                    DrawGround.Add(Chest14);

                    InteractiveObject Chest10 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(1410, 930), collisionGridSize, 1);
                    Chest10.depth = .4f;
                    interactiveList.Add("ChestArmorWorld2", Chest10);
                    NonWalkable.Add(Chest10);
                    DrawGround.Add(Chest10);

                    InteractiveObject Chest15 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(2430, 840), collisionGridSize, 1);
                    Chest15.depth = .4f;
                    interactiveList.Add("ChestWeaponWorld1", Chest15);
                    NonWalkable.Add(Chest15);
                    DrawGround.Add(Chest15);

                    // WorldInn uses the tile13 texture and is keyed and blocking like a chest. It
                    // stands at (2970, 1710), one 30-pixel step right of and below Bed2 at (2940,
                    // 1680).
                    InteractiveObject WorldInn = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile13"), .2f, true, 30, 30), new Vector2(2970, 1710), collisionGridSize, 1);
                    WorldInn.depth = .4f;
                    interactiveList.Add("WorldInn1", WorldInn);
                    NonWalkable.Add(WorldInn);
                    DrawGround.Add(WorldInn);

                    // Bed2 goes only into DrawGround, so it is drawn but neither collides nor can
                    // be found by key.
                    InteractiveObject Bed2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/bed"), .2f, true, 30, 30), new Vector2(2940, 1680), collisionGridSize, 1);
                    Bed2.depth = .4f;
                    DrawGround.Add(Bed2);

                    // Bed is also drawn only. It stands at (180, 210), one 30-pixel step left of
                    // the keeper placed next.
                    InteractiveObject Bed = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/bed"), .2f, true, 30, 30), new Vector2(180, 210), collisionGridSize, 1);
                    Bed.depth = .4f;
                    DrawGround.Add(Bed);

                    // 3 * 30 + 60 * 2 = 90 + 120 = 210 on both axes, so the keeper stands at (210,
                    // 210). It is stored under "WorldInn2" and blocks like a chest.
                    InteractiveObject Keeper = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc3"), .2f, true, 30, 30), new Vector2(3 * 30 + 60 * 2, 3 * 30 + 60 * 2), collisionGridSize, 1);
                    Keeper.depth = .4f;
                    interactiveList.Add("WorldInn2", Keeper);
                    NonWalkable.Add(Keeper);
                    DrawGround.Add(Keeper);

                    // Every boss and fire object is constructed, with its texture loaded, before
                    // the flags are checked. When a flag is true, its objects are added to no
                    // list, so they are neither drawn nor stamped into collision.
                    InteractiveObject Fire1 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/Fire"), .2f, true, 30, 30), new Vector2(2940, 2400), collisionGridSize, 1);
                    // Boss1 at (2970, 2400) is flanked by Fire1 at x = 2940 and Fire2 at x = 3000,
                    // one 30-pixel step to each side on the same row.
                    InteractiveObject Boss1 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/Boss1"), .2f, true, 30, 30), new Vector2(2970, 2400), collisionGridSize, 1);
                    InteractiveObject Fire2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/Fire"), .2f, true, 30, 30), new Vector2(3000, 2400), collisionGridSize, 1);

                    // Boss2 at (1920, 1830) has a single fire one step to its right, at x = 1950.
                    InteractiveObject Boss2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/Boss2"), .2f, true, 30, 30), new Vector2(1920, 1830), collisionGridSize, 1);
                    InteractiveObject Fire3 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/Fire"), .2f, true, 30, 30), new Vector2(1950, 1830), collisionGridSize, 1);

                    // Boss3 at (1080, 1410) has a single fire one step below it, at y = 1440.
                    InteractiveObject Boss3 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/Boss3"), .2f, true, 30, 30), new Vector2(1080, 1410), collisionGridSize, 1);
                    InteractiveObject Fire4 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/Fire"), .2f, true, 30, 30), new Vector2(1080, 1440), collisionGridSize, 1);

                    // Boss4 at (1320, 330) has no fire.
                    InteractiveObject Boss4 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/Boss4"), .2f, true, 30, 30), new Vector2(1320, 330), collisionGridSize, 1);

                    // While Game1.Boss1 is false, the boss and its two fires go into
                    // interactiveList, NonWalkable and DrawGround under "WorldBoss1Fire1",
                    // "WorldBoss1" and "WorldBoss1Fire2". RemoveCollidableItem needs exactly these
                    // keys to take them away later.
                    if (Game1.Boss1 == false)
                    {
                        Fire1.depth = .4f;
                        interactiveList.Add("WorldBoss1Fire1", Fire1);
                        NonWalkable.Add(Fire1);
                        DrawGround.Add(Fire1);

                        Boss1.depth = .4f;
                        interactiveList.Add("WorldBoss1", Boss1);
                        NonWalkable.Add(Boss1);
                        DrawGround.Add(Boss1);

                        Fire2.depth = .4f;
                        interactiveList.Add("WorldBoss1Fire2", Fire2);
                        NonWalkable.Add(Fire2);
                        DrawGround.Add(Fire2);
                    }
                    else
                    {
                        // RemoveCollidableItem checks ContainsKey first, so a key not present in
                        // interactiveList changes no list and does not touch collisionMap.
                        RemoveCollidableItem("WorldBoss1Fire1");
                        RemoveCollidableItem("WorldBoss1");
                        RemoveCollidableItem("WorldBoss1Fire2");
                    }

                    // Same pattern for Boss2, with its single fire under "WorldBoss2Fire1".
                    if (Game1.Boss2 == false)
                    {

                        Boss2.depth = .4f;
                        interactiveList.Add("WorldBoss2", Boss2);
                        NonWalkable.Add(Boss2);
                        DrawGround.Add(Boss2);

                        Fire3.depth = .4f;
                        interactiveList.Add("WorldBoss2Fire1", Fire3);
                        NonWalkable.Add(Fire3);
                        DrawGround.Add(Fire3);
                    }
                    else
                    {
                        RemoveCollidableItem("WorldBoss2");
                        RemoveCollidableItem("WorldBoss2Fire1");
                    }

                    // Same pattern for Boss3. Its fire's key is added before its depth is set, the
                    // reverse of the other entries.
                    if (Game1.Boss3 == false)
                    {
                        Boss3.depth = .4f;
                        interactiveList.Add("WorldBoss3", Boss3);
                        NonWalkable.Add(Boss3);
                        DrawGround.Add(Boss3);

                        interactiveList.Add("WorldBoss3Fire1", Fire4);
                        Fire4.depth = .4f;
                        NonWalkable.Add(Fire4);
                        DrawGround.Add(Fire4);
                    }
                    else
                    {
                        RemoveCollidableItem("WorldBoss3");
                        RemoveCollidableItem("WorldBoss3Fire1");
                    }

                    // Boss4 has only the boss entry, so its true branch names just one key.
                    if (Game1.Boss4 == false)
                    {
                        Boss4.depth = .4f;
                        interactiveList.Add("WorldBoss4", Boss4);
                        NonWalkable.Add(Boss4);
                        DrawGround.Add(Boss4);
                    }
                    else
                    {
                        RemoveCollidableItem("WorldBoss4");
                    }
                }
            #endregion
            #region Town0
                // 1500 by 1500 pixels, and dynamicCollisionMap is true, as on the world map.
                if (_level == "town0")
                {
                    mapWidth = 1500;
                    mapHeight = 1500;
                    dynamicCollisionMap = true;
                    collisionMap = new TopDown2DCollisionMap(mapWidth, mapHeight, collisionGridSize);

                    // This replaces the array held by the map built on the previous line with the
                    // one MapData returns for "town0". town0's grid therefore starts from
                    // MapData's data rather than from a blank map or a file, and
                    // CreateCollisionGrid adds the chests on top of it.
                    collisionMap.collisionMap = MapData.GetMapCollisionMap("town0");

                    InteractiveObject town0Map = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/Town0Full"), .2f, true, mapWidth, mapHeight), new Vector2(0, 0), collisionGridSize, 0);
                    town0Map.depth = .2f;
                    DrawGround.Add(town0Map);

                    // 60*4 and 90*4 give (240, 360). This chest and the six that follow form a
                    // column at x = 240, from y = 360 to y = 540 in 30-pixel steps. Unlike chests
                    // elsewhere, they use the ClosedChest texture.
                    InteractiveObject Chest = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/ClosedChest"), .2f, true, 30, 30), new Vector2(60*4, 90*4), collisionGridSize, 1);
                    Chest.depth = .4f;
                    DrawGround.Add(Chest);
                    NonWalkable.Add(Chest);
                    interactiveList.Add("ChestPotion1", Chest);

                    // The variable Chest is reused for every chest. Each new object is a separate
                    // instance already stored in the lists, so reassigning the variable loses
                    // nothing.
                    Chest = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/ClosedChest"), .2f, true, 30, 30), new Vector2(240, 390), collisionGridSize, 1);
                    Chest.depth = .4f;
                    DrawGround.Add(Chest);
                    NonWalkable.Add(Chest);
                    interactiveList.Add("ChestWeapon1", Chest);

                    Chest = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/ClosedChest"), .2f, true, 30, 30), new Vector2(240, 420), collisionGridSize, 1);
                    Chest.depth = .4f;
                    DrawGround.Add(Chest);
                    NonWalkable.Add(Chest);
                    interactiveList.Add("ChestArmor1", Chest);

                    Chest = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/ClosedChest"), .2f, true, 30, 30), new Vector2(240, 450), collisionGridSize, 1);
                    Chest.depth = .4f;
                    DrawGround.Add(Chest);
                    NonWalkable.Add(Chest);
                    interactiveList.Add("ChestWeapon2", Chest);

                    Chest = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/ClosedChest"), .2f, true, 30, 30), new Vector2(240, 480), collisionGridSize, 1);
                    Chest.depth = .4f;
                    DrawGround.Add(Chest);
                    NonWalkable.Add(Chest);
                    interactiveList.Add("ChestArmor2", Chest);

                    Chest = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/ClosedChest"), .2f, true, 30, 30), new Vector2(240, 510), collisionGridSize, 1);
                    Chest.depth = .4f;
                    DrawGround.Add(Chest);
                    NonWalkable.Add(Chest);
                    interactiveList.Add("ChestPotion2", Chest);

                    Chest = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/ClosedChest"), .2f, true, 30, 30), new Vector2(240, 540), collisionGridSize, 1);
                    Chest.depth = .4f;
                    DrawGround.Add(Chest);
                    NonWalkable.Add(Chest);
                    interactiveList.Add("ChestGold1", Chest);

                    // guards and merchant npcs
                    InteractiveObject Npc = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/PlayerLeft"), .2f, true, 30, 30), new Vector2(60, 60), collisionGridSize, 0);
                    // town0's guards and merchant go into DrawGround and into both Npcs and
                    // interactiveList under the same key, but not into NonWalkable, so unlike the
                    // chests they add no collision. They are built with final argument 0.
                    Npc.depth = .4f;
                    DrawGround.Add(Npc);
                    Npcs.Add("Guard3", Npc);
                    interactiveList.Add("Guard3", Npc);

                    Npc = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc0"), .2f, true, 30, 30), new Vector2(600, 390), collisionGridSize, 0);
                    Npc.depth = .4f;
                    DrawGround.Add(Npc);
                    Npcs.Add("WeaponMerchant1", Npc);
                    interactiveList.Add("WeaponMerchant1", Npc);

                    // (917, 888) here and (917, 1020) for Guard1 are not multiples of 30, unlike
                    // most positions in this constructor.
                    Npc = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/PlayerLeft"), .2f, true, 30, 30), new Vector2(917, 888), collisionGridSize, 0);
                    Npc.depth = .4f;
                    DrawGround.Add(Npc);
                    Npcs.Add("Guard0", Npc);
                    interactiveList.Add("Guard0", Npc);

                    Npc = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/PlayerLeft"), .2f, true, 30, 30), new Vector2(917, 1020), collisionGridSize, 0);
                    Npc.depth = .4f;
                    DrawGround.Add(Npc);
                    Npcs.Add("Guard1", Npc);
                    interactiveList.Add("Guard1", Npc);
                }
            #endregion
            #region FirstTown
                // 1050 by 1050 pixels, which is 35 steps of 30 on each side.
                if (_level == "firsttown")
                {
                    mapWidth = 1050;
                    mapHeight = 1050;
                    dynamicCollisionMap = true;
                    // A blank map. firsttown gets no file or MapData grid, so all of its collision
                    // comes from the NonWalkable objects stamped by CreateCollisionGrid.
                    collisionMap = new TopDown2DCollisionMap(mapWidth, mapHeight, collisionGridSize);

                    InteractiveObject Grass = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/FirstTownFull"), .2f, true, mapWidth, mapHeight), new Vector2(0, 0), collisionGridSize, 0);
                    Grass.depth = .2f;
                    DrawGround.Add(Grass);

                    // The full-size collision image is built with final argument 2 and placed only
                    // in NonWalkable, not DrawGround, so it shapes collision without being drawn.
                    // The beach, forest, snow, tower and snow cave branches also put their
                    // collision image in DrawGround at depth .3.
                    InteractiveObject Collidable = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/FirstTownCollision"), .2f, true, mapWidth, mapHeight), new Vector2(0, 0), collisionGridSize, 2);
                    Collidable.depth = .3f;
                    NonWalkable.Add(Collidable);

                    // 90 * 2 gives (180, 180).
                    InteractiveObject Chest1 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(90 * 2, 90 * 2), collisionGridSize, 1);
                    Chest1.depth = .4f;
                    interactiveList.Add("ChestFirst1", Chest1);
                    DrawGround.Add(Chest1);
                    NonWalkable.Add(Chest1);
                    InteractiveObject Chest2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(930, 930), collisionGridSize, 1);
                    interactiveList.Add("ChestFirst2", Chest2);
                    Chest2.depth = .4f;
                    DrawGround.Add(Chest2);
                    NonWalkable.Add(Chest2);
                    // 30 * 5 and 30 * 23 give (150, 690).
                    InteractiveObject Chest3 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(30 * 5, 30 * 23), collisionGridSize, 1);
                    interactiveList.Add("ChestFirst3", Chest3);
                    Chest3.depth = .4f;
                    DrawGround.Add(Chest3);
                    NonWalkable.Add(Chest3);

                    // firsttown's merchants, inn keeper, guards and townsfolk are keyed and
                    // blocking like chests, built with final argument 1. None of them goes into
                    // Npcs.
                    InteractiveObject Merchant1 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/PlayerDown"), .2f, true, 30, 30), new Vector2(605, 142), collisionGridSize, 1);
                    interactiveList.Add("FirstWeaponMerchant", Merchant1);
                    Merchant1.depth = .4f;
                    DrawGround.Add(Merchant1);
                    NonWalkable.Add(Merchant1);

                    InteractiveObject Merchant2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc0"), .2f, true, 30, 30), new Vector2(605, 390), collisionGridSize, 1);
                    interactiveList.Add("FirstArmorMerchant", Merchant2);
                    Merchant2.depth = .4f;
                    DrawGround.Add(Merchant2);
                    NonWalkable.Add(Merchant2);

                    InteractiveObject Inn = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc2"), .2f, true, 30, 30), new Vector2(570, 720), collisionGridSize, 1);
                    interactiveList.Add("FirstInn", Inn);
                    Inn.depth = .4f;
                    DrawGround.Add(Inn);
                    NonWalkable.Add(Inn);

                    // 30 * 26 with 30 * 15 and 30 * 18 places the two guards at (780, 450) and
                    // (780, 540), in one column three steps apart.
                    InteractiveObject Guard1 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/PlayerLeft"), .2f, true, 30, 30), new Vector2(30 * 26, 30 * 15), collisionGridSize, 1);
                    interactiveList.Add("FirstGuard1", Guard1);
                    Guard1.depth = .4f;
                    DrawGround.Add(Guard1);
                    NonWalkable.Add(Guard1);

                    InteractiveObject Guard2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/PlayerLeft"), .2f, true, 30, 30), new Vector2(30 * 26, 30 * 18), collisionGridSize, 1);
                    interactiveList.Add("FirstGuard2", Guard2);
                    Guard2.depth = .4f;
                    DrawGround.Add(Guard2);
                    NonWalkable.Add(Guard2);

                    InteractiveObject LakeGuy = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc2"), .2f, true, 30, 30), new Vector2(210, 330), collisionGridSize, 1);
                    interactiveList.Add("FirstLakeGuy", LakeGuy);
                    LakeGuy.depth = .4f;
                    DrawGround.Add(LakeGuy);
                    NonWalkable.Add(LakeGuy);

                    InteractiveObject ForestGuy = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc3"), .2f, true, 30, 30), new Vector2(330, 600), collisionGridSize, 1);
                    interactiveList.Add("FirstForestGuy", ForestGuy);
                    ForestGuy.depth = .4f;
                    DrawGround.Add(ForestGuy);
                    NonWalkable.Add(ForestGuy);

                    // 190 + 60 + 571 = 821, so this NPC stands at (821, 173).
                    InteractiveObject GraveGuy = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc3"), .2f, true, 30, 30), new Vector2(190 + 60 + 571, 173), collisionGridSize, 1);
                    interactiveList.Add("FirstGraveGuy", GraveGuy);
                    GraveGuy.depth = .4f;
                    DrawGround.Add(GraveGuy);
                    NonWalkable.Add(GraveGuy);
                }
            #endregion
	        #region BeachTown
                // 900 by 900 pixels, with dynamicCollisionMap false. This branch and those after
                // it start from a blank map, like firsttown.
                if (_level == "beachtown")
                {
                    mapWidth = 900;
                    mapHeight = 900;
                    dynamicCollisionMap = false;
                    collisionMap = new TopDown2DCollisionMap(mapWidth, mapHeight, collisionGridSize);

                    InteractiveObject BeachGround = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/BeachTownGround"), .2f, true, mapWidth, mapHeight), new Vector2(0, 0), collisionGridSize, 0);
                    BeachGround.depth = .2f;
                    DrawGround.Add(BeachGround);

                    // Built with final argument 2, drawn at depth .3 above the .2 ground image,
                    // and stamped into the map through NonWalkable.
                    InteractiveObject Beachcollision = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/BeachTownCollision"), .2f, true, mapWidth, mapHeight), new Vector2(0, 0), collisionGridSize, 2);
                    Beachcollision.depth = .3f;
                    DrawGround.Add(Beachcollision);
                    NonWalkable.Add(Beachcollision);

                    InteractiveObject Chest1 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(60, 60), collisionGridSize, 1);
                    Chest1.depth = .4f;
                    interactiveList.Add("ChestBeach1", Chest1);
                    DrawGround.Add(Chest1);
                    NonWalkable.Add(Chest1);

                    InteractiveObject Chest2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(480, 210), collisionGridSize, 1);
                    Chest2.depth = .4f;
                    interactiveList.Add("ChestBeach2", Chest2);
                    DrawGround.Add(Chest2);
                    NonWalkable.Add(Chest2);

                    InteractiveObject Merchant1 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc0"), .2f, true, 30, 30), new Vector2(200, 720), collisionGridSize, 1);
                    Merchant1.depth = .4f;
                    interactiveList.Add("BeachMerchantWeapon", Merchant1);
                    DrawGround.Add(Merchant1);
                    NonWalkable.Add(Merchant1);

                    // 30 * 3 + 20 = 110, so the inn NPC stands at (110, 465).
                    InteractiveObject Inn = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc3"), .2f, true, 30, 30), new Vector2(30 * 3 + 20, 465), collisionGridSize, 1);
                    Inn.depth = .4f;
                    interactiveList.Add("BeachInn", Inn);
                    DrawGround.Add(Inn);
                    NonWalkable.Add(Inn);

                    InteractiveObject Merchant2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc2"), .2f, true, 30, 30), new Vector2(238, 160), collisionGridSize, 1);
                    Merchant2.depth = .4f;
                    interactiveList.Add("BeachMerchantArmor", Merchant2);
                    DrawGround.Add(Merchant2);
                    NonWalkable.Add(Merchant2);

                    // 30 * 13 = 390, giving (630, 390).
                    InteractiveObject Watcher = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc3"), .2f, true, 30, 30), new Vector2(630, 30 * 13), collisionGridSize, 1);
                    Watcher.depth = .4f;
                    interactiveList.Add("BeachWatcher", Watcher);
                    DrawGround.Add(Watcher);
                    NonWalkable.Add(Watcher);

                    InteractiveObject Observer = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc2"), .2f, true, 30, 30), new Vector2(540, 570), collisionGridSize, 1);
                    Observer.depth = .4f;
                    interactiveList.Add("BeachGreeter", Observer);
                    DrawGround.Add(Observer);
                    NonWalkable.Add(Observer);

                    InteractiveObject Guard = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/PlayerDown"), .2f, true, 30, 30), new Vector2(480, 90), collisionGridSize, 1);
                    Guard.depth = .4f;
                    interactiveList.Add("BeachGuard", Guard);
                    DrawGround.Add(Guard);
                    NonWalkable.Add(Guard);
                }
	        #endregion
	        #region ForestTown
                // 1000 by 1000 pixels. The collision image below is both drawn and stamped, as in
                // the beach branch.
                if (_level == "foresttown")
                {
                    mapWidth = 1000;
                    mapHeight = 1000;
                    dynamicCollisionMap = false;
                    collisionMap = new TopDown2DCollisionMap(mapWidth, mapHeight, collisionGridSize);

                    InteractiveObject ForestGround = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/ForestTownGround"), .2f, true, mapWidth, mapHeight), new Vector2(0, 0), collisionGridSize, 0);
                    ForestGround.depth = .2f;
                    DrawGround.Add(ForestGround);

                    InteractiveObject Forestcollision = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/ForestTownCollision"), .2f, true, mapWidth, mapHeight), new Vector2(0, 0), collisionGridSize, 2);
                    Forestcollision.depth = .3f;
                    DrawGround.Add(Forestcollision);
                    NonWalkable.Add(Forestcollision);

                    // 190 + 140 = 330 on both axes, so the greeter stands at (330, 330).
                    InteractiveObject Greeter = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc2"), .2f, true, 30, 30), new Vector2(190 + 140, 190+140), collisionGridSize, 1);
                    Greeter.depth = .4f;
                    interactiveList.Add("ForestGreeter", Greeter);
                    DrawGround.Add(Greeter);
                    NonWalkable.Add(Greeter);

                    InteractiveObject Merchant = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc3"), .2f, true, 30, 30), new Vector2(750, 490), collisionGridSize, 1);
                    Merchant.depth = .4f;
                    interactiveList.Add("ForestMerchant", Merchant);
                    DrawGround.Add(Merchant);
                    NonWalkable.Add(Merchant);

                    InteractiveObject Person2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc2"), .2f, true, 30, 30), new Vector2(810, 750), collisionGridSize, 1);
                    Person2.depth = .4f;
                    interactiveList.Add("ForestMan", Person2);
                    DrawGround.Add(Person2);
                    NonWalkable.Add(Person2);

                    InteractiveObject Innkeeper = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc0"), .2f, true, 30, 30), new Vector2(270, 750), collisionGridSize, 1);
                    Innkeeper.depth = .4f;
                    interactiveList.Add("ForestInn", Innkeeper);
                    DrawGround.Add(Innkeeper);
                    NonWalkable.Add(Innkeeper);

                    InteractiveObject Chest1 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(630, 210), collisionGridSize, 1);
                    Chest1.depth = .4f;
                    interactiveList.Add("ChestForest1", Chest1);
                    DrawGround.Add(Chest1);
                    NonWalkable.Add(Chest1);

                    InteractiveObject Chest2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(300, 480), collisionGridSize, 1);
                    Chest2.depth = .4f;
                    interactiveList.Add("ChestForest2", Chest2);
                    DrawGround.Add(Chest2);
                    NonWalkable.Add(Chest2);

                    InteractiveObject Chest3 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(680, 710), collisionGridSize, 1);
                    Chest3.depth = .4f;
                    interactiveList.Add("ChestForest3", Chest3);
                    DrawGround.Add(Chest3);
                    NonWalkable.Add(Chest3);

                    InteractiveObject Guard = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/PlayerDown"), .2f, true, 30, 30), new Vector2(588, 296), collisionGridSize, 1);
                    Guard.depth = .4f;
                    interactiveList.Add("ForestGuard", Guard);
                    DrawGround.Add(Guard);
                    NonWalkable.Add(Guard);
                }
	        #endregion
	        #region SnowTown
                // 960 by 960 pixels, which is 32 steps of 30 on each side.
                if (_level == "snowtown")
                {
                    mapWidth = 960;
                    mapHeight = 960;
                    dynamicCollisionMap = false;
                    collisionMap = new TopDown2DCollisionMap(mapWidth, mapHeight, collisionGridSize);

                    InteractiveObject SnowGround = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/SnowTownGround"), .2f, true, mapWidth, mapHeight), new Vector2(0, 0), collisionGridSize, 0);
                    SnowGround.depth = .2f;
                    DrawGround.Add(SnowGround);

                    InteractiveObject Snowcollision = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/SnowTownCollision"), .2f, true, mapWidth, mapHeight), new Vector2(0, 0), collisionGridSize, 2);
                    Snowcollision.depth = .3f;
                    DrawGround.Add(Snowcollision);
                    NonWalkable.Add(Snowcollision);

                    // 30 * 15 + 20 = 470, so the two merchants share y = 470, at x = 203 and x =
                    // 347.
                    InteractiveObject Merchant = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/PlayerDown"), .2f, true, 30, 30), new Vector2(203, 30 * 15 + 20), collisionGridSize, 1);
                    Merchant.depth = .4f;
                    interactiveList.Add("SnowMerchantWeapon", Merchant);
                    DrawGround.Add(Merchant);
                    NonWalkable.Add(Merchant);

                    InteractiveObject Merchant2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/PlayerDown"), .2f, true, 30, 30), new Vector2(347, 30 * 15 + 20), collisionGridSize, 1);
                    Merchant2.depth = .4f;
                    interactiveList.Add("SnowMerchantArmor", Merchant2);
                    DrawGround.Add(Merchant2);
                    NonWalkable.Add(Merchant2);

                    // 30*25 and 30*23 give (750, 690).
                    InteractiveObject Inn = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc0"), .2f, true, 30, 30), new Vector2(30*25, 30*23), collisionGridSize, 1);
                    Inn.depth = .4f;
                    interactiveList.Add("SnowInn", Inn);
                    DrawGround.Add(Inn);
                    NonWalkable.Add(Inn);

                    InteractiveObject Greeter = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc2"), .2f, true, 30, 30), new Vector2(30 * 15, 30 * 23), collisionGridSize, 1);
                    Greeter.depth = .4f;
                    interactiveList.Add("SnowGreeter", Greeter);
                    DrawGround.Add(Greeter);
                    NonWalkable.Add(Greeter);

                    InteractiveObject Watcher = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc3"), .2f, true, 30, 30), new Vector2(30 * 20, 30 * 11), collisionGridSize, 1);
                    Watcher.depth = .4f;
                    interactiveList.Add("SnowWatcher", Watcher);
                    DrawGround.Add(Watcher);
                    NonWalkable.Add(Watcher);

                    // 30 * 21 + 19 = 649, so the guard stands at (670, 649).
                    InteractiveObject Guard = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/PlayerLeft"), .2f, true, 30, 30), new Vector2(670, 30 * 21 + 19), collisionGridSize, 1);
                    Guard.depth = .4f;
                    interactiveList.Add("SnowGuard", Guard);
                    DrawGround.Add(Guard);
                    NonWalkable.Add(Guard);

                    // 30 * 3 and 30 * 25 + 20 give (90, 770). The next two chests stand at (90,
                    // 850) and (30, 270).
                    InteractiveObject Chest1 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(30 * 3, 30 * 25 + 20), collisionGridSize, 1);
                    Chest1.depth = .4f;
                    interactiveList.Add("ChestSnow1", Chest1);
                    DrawGround.Add(Chest1);
                    NonWalkable.Add(Chest1);

                    InteractiveObject Chest3 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(30 * 3, 850), collisionGridSize, 1);
                    Chest3.depth = .4f;
                    interactiveList.Add("ChestSnow3", Chest3);
                    DrawGround.Add(Chest3);
                    NonWalkable.Add(Chest3);

                    InteractiveObject Chest4 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(30 * 1, 30 * 9), collisionGridSize, 1);
                    Chest4.depth = .4f;
                    interactiveList.Add("ChestSnow4", Chest4);
                    DrawGround.Add(Chest4);
                    NonWalkable.Add(Chest4);
                }
	        #endregion
	        #region Tower
                // 900 by 900 pixels, laid out the same way as the beach and forest branches:
                // ground image, drawn collision image, then keyed blocking objects.
                if (_level == "tower")
                {
                    mapWidth = 900;
                    mapHeight = 900;
                    dynamicCollisionMap = false;
                    collisionMap = new TopDown2DCollisionMap(mapWidth, mapHeight, collisionGridSize);

                    InteractiveObject TowerGround = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/TowerFull"), .2f, true, mapWidth, mapHeight), new Vector2(0, 0), collisionGridSize, 0);
                    TowerGround.depth = .2f;
                    DrawGround.Add(TowerGround);

                    InteractiveObject TowerCollision = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/TowerCollision"), .2f, true, mapWidth, mapHeight), new Vector2(0, 0), collisionGridSize, 2);
                    TowerCollision.depth = .3f;
                    DrawGround.Add(TowerCollision);
                    NonWalkable.Add(TowerCollision);

                    InteractiveObject Tenant = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc2"), .2f, true, 30, 30), new Vector2(270, 720), collisionGridSize, 1);
                    Tenant.depth = .4f;
                    interactiveList.Add("TowerInn", Tenant);
                    DrawGround.Add(Tenant);
                    NonWalkable.Add(Tenant);

                    InteractiveObject Chest1 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(720, 450), collisionGridSize, 1);
                    Chest1.depth = .4f;
                    interactiveList.Add("ChestTower1", Chest1);
                    DrawGround.Add(Chest1);
                    NonWalkable.Add(Chest1);

                    InteractiveObject Chest2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(80, 220), collisionGridSize, 1);
                    Chest2.depth = .4f;
                    interactiveList.Add("ChestTower2", Chest2);
                    DrawGround.Add(Chest2);
                    NonWalkable.Add(Chest2);

                    InteractiveObject Chest3 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(460, 50), collisionGridSize, 1);
                    Chest3.depth = .4f;
                    interactiveList.Add("ChestTower3", Chest3);
                    DrawGround.Add(Chest3);
                    NonWalkable.Add(Chest3);
                }
	        #endregion
	        #region SnowCave
                // 1900 by 1900 pixels. This branch, normalcave and lavacave all use this size.
                if (_level == "snowcave")
                {
                    mapWidth = 1900;
                    mapHeight = 1900;
                    dynamicCollisionMap = false;
                    collisionMap = new TopDown2DCollisionMap(mapWidth, mapHeight, collisionGridSize);

                    InteractiveObject SnowCaveGround = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/SnowCaveFull"), .2f, true, mapWidth, mapHeight), new Vector2(0, 0), collisionGridSize, 0);
                    SnowCaveGround.depth = .2f;
                    DrawGround.Add(SnowCaveGround);

                    InteractiveObject SnowCaveCollision = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/SnowCaveCollision"), .2f, true, mapWidth, mapHeight), new Vector2(0, 0), collisionGridSize, 2);
                    SnowCaveCollision.depth = .3f;
                    DrawGround.Add(SnowCaveCollision);
                    NonWalkable.Add(SnowCaveCollision);

                    InteractiveObject Greeter = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc2"), .2f, true, 30, 30), new Vector2(30 * 23, 30 * 12), collisionGridSize, 1);
                    Greeter.depth = .4f;
                    interactiveList.Add("SnowCaveGreeter", Greeter);
                    DrawGround.Add(Greeter);
                    NonWalkable.Add(Greeter);

                    InteractiveObject Inn = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc0"), .2f, true, 30, 30), new Vector2(30 * 27, 30 * 10), collisionGridSize, 1);
                    Inn.depth = .4f;
                    interactiveList.Add("SnowCaveInn", Inn);
                    DrawGround.Add(Inn);
                    NonWalkable.Add(Inn);

                    InteractiveObject Chest1 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(30 * 38, 30 * 3), collisionGridSize, 1);
                    Chest1.depth = .4f;
                    interactiveList.Add("ChestSnowCave1", Chest1);
                    DrawGround.Add(Chest1);
                    NonWalkable.Add(Chest1);

                    // The variable Chest3 is stored as "ChestSnowCave2" and Chest2 as
                    // "ChestSnowCave3". Only the key matters to lookups.
                    InteractiveObject Chest3 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(1680, 300), collisionGridSize, 1);
                    Chest3.depth = .4f;
                    interactiveList.Add("ChestSnowCave2", Chest3);
                    DrawGround.Add(Chest3);
                    NonWalkable.Add(Chest3);

                    InteractiveObject Chest2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(930, 1470), collisionGridSize, 1);
                    Chest2.depth = .4f;
                    interactiveList.Add("ChestSnowCave3", Chest2);
                    DrawGround.Add(Chest2);
                    NonWalkable.Add(Chest2);

                    // 30 * 22 gives (660, 1350). The next chest, at 30 * 58, stands at (1770,
                    // 1740).
                    InteractiveObject Chest4 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(30 * 22, 1350), collisionGridSize, 1);
                    Chest4.depth = .4f;
                    interactiveList.Add("ChestSnowCave4", Chest4);
                    DrawGround.Add(Chest4);
                    NonWalkable.Add(Chest4);

                    InteractiveObject Chest5 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(1770, 30 * 58), collisionGridSize, 1);
                    Chest5.depth = .4f;
                    interactiveList.Add("ChestSnowCave5", Chest5);
                    DrawGround.Add(Chest5);
                    NonWalkable.Add(Chest5);
                }
	        #endregion
	        #region NormalCave
                if (_level == "normalcave")
                {
                    mapWidth = 1900;
                    mapHeight = 1900;
                    dynamicCollisionMap = false;
                    collisionMap = new TopDown2DCollisionMap(mapWidth, mapHeight, collisionGridSize);

                    InteractiveObject NormalCaveGround = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/NormalCaveFull"), .2f, true, mapWidth, mapHeight), new Vector2(0, 0), collisionGridSize, 0);
                    NormalCaveGround.depth = .2f;
                    DrawGround.Add(NormalCaveGround);

                    // NormalCaveCollision goes only into NonWalkable, so, as in firsttown, it
                    // blocks without being drawn.
                    InteractiveObject NormalCaveCollision = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/NormalCaveCollision"), .2f, true, mapWidth, mapHeight), new Vector2(0, 0), collisionGridSize, 2);
                    NormalCaveCollision.depth = .3f;
                    NonWalkable.Add(NormalCaveCollision);

                    // 15 * 30 and 24 * 30 give (450, 720). The sign uses the same tile13 texture
                    // as the world inn.
                    InteractiveObject NormalCaveSign = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile13"), .2f, true, 30, 30), new Vector2(15 * 30, 24 * 30), collisionGridSize, 1);
                    NormalCaveSign.depth = .4f;
                    interactiveList.Add("NormalCaveSign", NormalCaveSign);
                    DrawGround.Add(NormalCaveSign);
                    NonWalkable.Add(NormalCaveSign);

                    // The inn NPC at (600, 1530) is the only object in this branch that is also
                    // added to Npcs. Unlike town0's NPCs, it is blocking as well.
                    InteractiveObject NormalCaveInn = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc2"), .2f, true, 30, 30), new Vector2(20 * 30, 51 * 30), collisionGridSize, 1);
                    NormalCaveInn.depth = .4f;
                    Npcs.Add("NormalCaveInn", NormalCaveInn);
                    interactiveList.Add("NormalCaveInn", NormalCaveInn);
                    DrawGround.Add(NormalCaveInn);
                    NonWalkable.Add(NormalCaveInn);

                    // Positions in this branch are written as cell number times 30. For example,
                    // 13 * 30 and 58 * 30 give (390, 1740).
                    InteractiveObject Chest1 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(13 * 30, 58 * 30), collisionGridSize, 1);
                    Chest1.depth = .4f;
                    interactiveList.Add("ChestNormal1", Chest1);
                    NonWalkable.Add(Chest1);
                    DrawGround.Add(Chest1);

                    InteractiveObject Chest2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(38 * 30, 7 * 30), collisionGridSize, 1);
                    Chest2.depth = .4f;
                    interactiveList.Add("ChestNormal2", Chest2);
                    NonWalkable.Add(Chest2);
                    DrawGround.Add(Chest2);

                    InteractiveObject Chest3 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(30 * 30, 54 * 30), collisionGridSize, 1);
                    Chest3.depth = .4f;
                    interactiveList.Add("ChestNormal3", Chest3);
                    NonWalkable.Add(Chest3);
                    DrawGround.Add(Chest3);

                    InteractiveObject Chest4 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(58 * 30, 57 * 30), collisionGridSize, 1);
                    Chest4.depth = .4f;
                    interactiveList.Add("ChestNormal4", Chest4);
                    NonWalkable.Add(Chest4);
                    DrawGround.Add(Chest4);

                    InteractiveObject Chest5 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(52 * 30, 33 * 30), collisionGridSize, 1);
                    Chest5.depth = .4f;
                    interactiveList.Add("ChestNormal5", Chest5);
                    NonWalkable.Add(Chest5);
                    DrawGround.Add(Chest5);

                    InteractiveObject Chest6 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(49 * 30, 8 * 30), collisionGridSize, 1);
                    Chest6.depth = .4f;
                    interactiveList.Add("ChestNormal6", Chest6);
                    NonWalkable.Add(Chest6);
                    DrawGround.Add(Chest6);
                }
	        #endregion
	        #region LavaCave
                if (_level == "lavacave")
                {
                    mapWidth = 1900;
                    mapHeight = 1900;
                    dynamicCollisionMap = false;
                    collisionMap = new TopDown2DCollisionMap(mapWidth, mapHeight, collisionGridSize);

                    InteractiveObject LavaCaveGround = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/LavaCaveFull"), .2f, true, mapWidth, mapHeight), new Vector2(0, 0), collisionGridSize, 0);
                    LavaCaveGround.depth = .2f;
                    DrawGround.Add(LavaCaveGround);

                    // This collision image is also stamped only, not drawn. Only the ground image
                    // is in DrawGround at depth .2.
                    InteractiveObject LavaCaveCollision = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/LavaCaveCollision"), .2f, true, mapWidth, mapHeight), new Vector2(0, 0), collisionGridSize, 2);
                    LavaCaveCollision.depth = .3f;
                    NonWalkable.Add(LavaCaveCollision);

                    InteractiveObject Chest1 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(38 * 30, 50 * 30), collisionGridSize, 1);
                    Chest1.depth = .4f;
                    interactiveList.Add("ChestLava1", Chest1);
                    NonWalkable.Add(Chest1);
                    DrawGround.Add(Chest1);

                    InteractiveObject Chest2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(42 * 30, 27 * 30), collisionGridSize, 1);
                    Chest2.depth = .4f;
                    interactiveList.Add("ChestLava2", Chest2);
                    NonWalkable.Add(Chest2);
                    DrawGround.Add(Chest2);

                    InteractiveObject Merchant = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc0"), .2f, true, 30, 30), new Vector2(58 * 30, 29 * 30), collisionGridSize, 1);
                    Merchant.depth = .4f;
                    interactiveList.Add("LavaMerchant", Merchant);
                    NonWalkable.Add(Merchant);
                    DrawGround.Add(Merchant);

                    InteractiveObject Chest3 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/tile11"), .2f, true, 30, 30), new Vector2(14 * 30, 5 * 30), collisionGridSize, 1);
                    Chest3.depth = .4f;
                    interactiveList.Add("ChestLava3", Chest3);
                    NonWalkable.Add(Chest3);
                    DrawGround.Add(Chest3);

                    // Boss5 uses a 118 by 118 animation instead of 30 by 30 and is placed at (760,
                    // 330). Unlike the world bosses, it is constructed only while the flag is
                    // false, so nothing is built once the flag is true.
                    if (Game1.Boss5 == false)
                    {
                        InteractiveObject Boss = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/Boss5"), .2f, true, 118, 118), new Vector2(760, 11 * 30), collisionGridSize, 1);
                        Boss.depth = .4f;
                        interactiveList.Add("WorldBoss5", Boss);
                        NonWalkable.Add(Boss);
                        DrawGround.Add(Boss);
                    }

                    //fires
                    // Like the boss, they stand only while Game1.Boss5 is false. Their keys let the
                    // victory remove them with the boss, as on the world map.
                    if (Game1.Boss5 == false)
                    {
                        // 13 * 30 + 10 = 400, so the fires stand at (725, 400) and (880, 400). The
                        // boss spans x = 760 to 877, so Fire1, spanning 725 to 754, lies left of
                        // it and Fire2 starts just right of it.
                        InteractiveObject Boss5Fire1= new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/Fire"), .2f, true, 30, 30), new Vector2(725, 13 * 30 + 10), collisionGridSize, 1);
                        Boss5Fire1.depth = .4f;
                        interactiveList.Add("WorldBoss5Fire1", Boss5Fire1);
                        NonWalkable.Add(Boss5Fire1);
                        DrawGround.Add(Boss5Fire1);

                        InteractiveObject Boss5Fire2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/Fire"), .2f, true, 30, 30), new Vector2(880, 13 * 30 + 10), collisionGridSize, 1);
                        Boss5Fire2.depth = .4f;
                        interactiveList.Add("WorldBoss5Fire2", Boss5Fire2);
                        NonWalkable.Add(Boss5Fire2);
                        DrawGround.Add(Boss5Fire2);
                    }

                    // Crowd objects go into NonWalkable and DrawGround but not interactiveList, so
                    // they block and are drawn but cannot be removed by key. Crowd1 to Crowd6 fill
                    // y = 210 from x = 720 to 870, and Crowd7 to Crowd12 fill y = 240 from x = 870
                    // back to 720, each 30 pixels apart.
                    InteractiveObject Crowd1 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc2"), .2f, true, 30, 30), new Vector2(720, 210), collisionGridSize, 1);
                    Crowd1.depth = .4f;
                    NonWalkable.Add(Crowd1);
                    DrawGround.Add(Crowd1);

                    InteractiveObject Crowd2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc3"), .2f, true, 30, 30), new Vector2(750, 210), collisionGridSize, 1);
                    Crowd2.depth = .4f;
                    NonWalkable.Add(Crowd2);
                    DrawGround.Add(Crowd2);

                    InteractiveObject Crowd3 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc0"), .2f, true, 30, 30), new Vector2(780, 210), collisionGridSize, 1);
                    Crowd3.depth = .4f;
                    NonWalkable.Add(Crowd3);
                    DrawGround.Add(Crowd3);

                    InteractiveObject Crowd4 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/PlayerDown"), .2f, true, 30, 30), new Vector2(810, 210), collisionGridSize, 1);
                    Crowd4.depth = .4f;
                    NonWalkable.Add(Crowd4);
                    DrawGround.Add(Crowd4);

                    InteractiveObject Crowd5 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc2"), .2f, true, 30, 30), new Vector2(840, 210), collisionGridSize, 1);
                    Crowd5.depth = .4f;
                    NonWalkable.Add(Crowd5);
                    DrawGround.Add(Crowd5);

                    InteractiveObject Crowd6 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc3"), .2f, true, 30, 30), new Vector2(870, 210), collisionGridSize, 1);
                    Crowd6.depth = .4f;
                    NonWalkable.Add(Crowd6);
                    DrawGround.Add(Crowd6);

                    InteractiveObject Crowd7 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc0"), .2f, true, 30, 30), new Vector2(870, 240), collisionGridSize, 1);
                    Crowd7.depth = .4f;
                    NonWalkable.Add(Crowd7);
                    DrawGround.Add(Crowd7);

                    InteractiveObject Crowd8 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/PlayerDown"), .2f, true, 30, 30), new Vector2(840, 240), collisionGridSize, 1);
                    Crowd8.depth = .4f;
                    NonWalkable.Add(Crowd8);
                    DrawGround.Add(Crowd8);

                    InteractiveObject Crowd9 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc0"), .2f, true, 30, 30), new Vector2(810, 240), collisionGridSize, 1);
                    Crowd9.depth = .4f;
                    NonWalkable.Add(Crowd9);
                    DrawGround.Add(Crowd9);

                    InteractiveObject Crowd10 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc2"), .2f, true, 30, 30), new Vector2(780, 240), collisionGridSize, 1);
                    Crowd10.depth = .4f;
                    NonWalkable.Add(Crowd10);
                    DrawGround.Add(Crowd10);

                    InteractiveObject Crowd11 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc3"), .2f, true, 30, 30), new Vector2(750, 240), collisionGridSize, 1);
                    Crowd11.depth = .4f;
                    NonWalkable.Add(Crowd11);
                    DrawGround.Add(Crowd11);

                    InteractiveObject Crowd12 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/PlayerDown"), .2f, true, 30, 30), new Vector2(720, 240), collisionGridSize, 1);
                    Crowd12.depth = .4f;
                    NonWalkable.Add(Crowd12);
                    DrawGround.Add(Crowd12);

                    // The FinalPerson row at y = 270, from x = 720 to 870, completes a three-row
                    // block of 18 objects. Unlike the crowd, these six are also keyed, as
                    // "FinalPerson1" to "FinalPerson6".
                    InteractiveObject FinalPerson1 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc2"), .2f, true, 30, 30), new Vector2(720, 270), collisionGridSize, 1);
                    FinalPerson1.depth = .4f;
                    interactiveList.Add("FinalPerson1", FinalPerson1);
                    NonWalkable.Add(FinalPerson1);
                    DrawGround.Add(FinalPerson1);

                    InteractiveObject FinalPerson2 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc0"), .2f, true, 30, 30), new Vector2(750, 270), collisionGridSize, 1);
                    FinalPerson2.depth = .4f;
                    interactiveList.Add("FinalPerson2", FinalPerson2);
                    NonWalkable.Add(FinalPerson2);
                    DrawGround.Add(FinalPerson2);

                    InteractiveObject FinalPerson3 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc3"), .2f, true, 30, 30), new Vector2(780, 270), collisionGridSize, 1);
                    FinalPerson3.depth = .4f;
                    interactiveList.Add("FinalPerson3", FinalPerson3);
                    NonWalkable.Add(FinalPerson3);
                    DrawGround.Add(FinalPerson3);

                    InteractiveObject FinalPerson4 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Npcs/PlayerDown"), .2f, true, 30, 30), new Vector2(810, 270), collisionGridSize, 1);
                    FinalPerson4.depth = .4f;
                    interactiveList.Add("FinalPerson4", FinalPerson4);
                    NonWalkable.Add(FinalPerson4);
                    DrawGround.Add(FinalPerson4);

                    InteractiveObject FinalPerson5 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc0"), .2f, true, 30, 30), new Vector2(840, 270), collisionGridSize, 1);
                    FinalPerson5.depth = .4f;
                    interactiveList.Add("FinalPerson5", FinalPerson5);
                    NonWalkable.Add(FinalPerson5);
                    DrawGround.Add(FinalPerson5);

                    InteractiveObject FinalPerson6 = new InteractiveObject(new Animation(Content.Load<Texture2D>("Tiles/npc0"), .2f, true, 30, 30), new Vector2(870, 270), collisionGridSize, 1);
                    FinalPerson6.depth = .4f;
                    interactiveList.Add("FinalPerson6", FinalPerson6);
                    NonWalkable.Add(FinalPerson6);
                    DrawGround.Add(FinalPerson6);

                }
	        #endregion

            // This runs after whichever branch matched, so it stamps exactly the objects that
            // branch put in NonWalkable. For outside1 it writes into the copy of the world grid,
            // and for town0 into MapData's grid.
            CreateCollisionGrid();
        }



        /// <summary>
        /// Passes each object's drawPosition and its own collisionMap to the level's map,
        /// NonWalkable objects through addCollisionMap first and then Walkable objects through
        /// addWalkableMap, so walkable data is applied last. It does not reset the map first, so a
        /// second call passes every object again.
        /// </summary>
        public void CreateCollisionGrid()
        {
            foreach (var obj in NonWalkable)
            {
                collisionMap.addCollisionMap(obj.drawPosition, obj.collisionMap);
            }
            foreach (var obj in Walkable)
            {
                collisionMap.addWalkableMap(obj.drawPosition, obj.collisionMap);
            }
        }

        /// <summary>
        /// Fetches the object by key before removing the key, since the later steps need it. It
        /// then removes the object from interactiveList, NonWalkable and DrawGround. Npcs and Warps
        /// are left alone, so a removed town0 NPC stays in Npcs. List.Remove returns false without
        /// error when the object is absent. removeCollisionMap still runs for any found key,
        /// whether or not the object was in NonWalkable.
        /// </summary>
        public void RemoveCollidableItem(string item)
        {
            if (interactiveList.ContainsKey(item))
            {
                InteractiveObject obj = interactiveList[item];
                interactiveList.Remove(item);
                NonWalkable.Remove(obj);
                DrawGround.Remove(obj);
                // This passes the object's current drawPosition and collision data, the same pair
                // CreateCollisionGrid handed to addCollisionMap as long as drawPosition has not
                // changed since.
                collisionMap.removeCollisionMap(obj.drawPosition, obj.collisionMap);
            }
        }

        
        /// <summary>
        /// Fills this.collisionMap.collisionMap from a text file. Each line is one row y, and each
        /// comma-separated value is one column x, parsed as a 16-bit integer. For example, a first
        /// line of "0,1,1" sets [0,0] = 0, [0,1] = 1 and [0,2] = 1. collisionMap must already be
        /// assigned, since this writes into it rather than returning a grid.
        /// </summary>
        public void LoadCollisionGridFromFile(string fileName)
        {
            // The file name is appended to Content/Tiles/, so "worldFull.txt" opens
            // Content/Tiles/worldFull.txt through TitleContainer. The using block disposes the
            // reader, and with it the stream, even when parsing throws.
            using (StreamReader sr = new StreamReader(TitleContainer.OpenStream("Content/Tiles/" + fileName)))
            {
                // index is the column and indexy the row. index restarts at 0 on each line, while
                // indexy only grows.
                int index = 0;
                int indexy = 0;
                // A do-while reads at least one line, so an empty file makes ReadLine return null
                // and Split throw NullReferenceException. A row or column past the array's bounds
                // throws IndexOutOfRangeException, and a line shorter than the row width leaves
                // the rest of that row unchanged.
                do
                {
                    index = 0;
                    string[] words = sr.ReadLine().Split(',');

                    foreach (string word in words)
                    {
                        // Int16.Parse throws FormatException on a blank or non-numeric cell,
                        // including one left by a trailing comma. It throws OverflowException on
                        // values outside -32768 to 32767.
                        // [y,x]
                        collisionMap.collisionMap[indexy, index] = Int16.Parse(word);
                        index++;
                    }
                    // The loop stops at end of stream, so a single final line break adds no row. A
                    // blank line anywhere before the end is still read, and it splits into one
                    // empty cell.
                    indexy++;
                } while (!sr.EndOfStream);
            }
        }
    }
}
