/*
 * Sets up a level from its name: the grid count maxX by maxY, mapSize, and the GridMap loaded
 * under the same name. For each town and cave except cave0 it also sets a warp back to outside1 at
 * a fixed position. currentGridMap returns that grid to callers.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace WindowsGame1
{
    class WorldMap
    {
        public GridMap wGrid;

        public short currentX;
        public short currentY;
        public bool warp = false;
        public Vector2 warpTarget;
        public string warpMap;

        public string Level;

        /// <summary>
        /// These defaults stay in place for an unrecognised level name and for the parameterless
        /// constructor: a 1 by 1 grid, mapSize 3600, no GridMap and no warp.
        /// </summary>
        public short maxX = 1;
        public short maxY = 1;

        public short mapSize = 3600;

        public WorldMap()
        {
        }

        public WorldMap(Microsoft.Xna.Framework.Content.ContentManager Content, Microsoft.Xna.Framework.GraphicsDeviceManager graphics, string level, int collisionGridSize)
        {
            // Level keeps the name even when no branch matches it.
            Level = level;
            // The names are distinct, so at most one of these separate if blocks runs. A name
            // matching none leaves wGrid null.
            if (level == "outside1")
            {
                // outside1 is the only 2 by 2 level here, and it sets no warp.
                maxX = 2;
                maxY = 2;
                mapSize = 1800;
                wGrid = new GridMap(Content, "outside1", collisionGridSize, graphics);
            }

            if (level == "town0")
            {
                maxX = 1;
                maxY = 1;
                mapSize = 1500;
                wGrid = new GridMap(Content, "town0", collisionGridSize, graphics);
                // Each warping branch sets warp together with warpMap and warpTarget. For levels
                // without a warp, warpMap stays null and warpTarget stays at the zero vector.
                warp = true;
                warpMap = "outside1";
                warpTarget = new Vector2(600, 3000);
            }

            if (level == "firsttown")
            {
                maxX = 1;
                maxY = 1;
                mapSize = 1050;
                wGrid = new GridMap(Content, "firsttown", collisionGridSize, graphics);
                warp = true;
                warpMap = "outside1";
                warpTarget = new Vector2(510, 2970);
            }

			if (level == "beachtown")
            {
                maxX = 1;
                maxY = 1;
                mapSize = 900;
                wGrid = new GridMap(Content, "beachtown", collisionGridSize, graphics);
                warp = true;
                warpMap = "outside1";
                warpTarget = new Vector2(3360, 1170);
            }
			
			if (level == "foresttown")
            {
                maxX = 1;
                maxY = 1;
                mapSize = 1000;
                wGrid = new GridMap(Content, "foresttown", collisionGridSize, graphics);
                warp = true;
                warpMap = "outside1";
                warpTarget = new Vector2(2340, 3000);
            }
			
			if (level == "snowtown")
            {
                maxX = 1;
                maxY = 1;
                mapSize = 960;
                wGrid = new GridMap(Content, "snowtown", collisionGridSize, graphics);
                warp = true;
                warpMap = "outside1";
                warpTarget = new Vector2(1710, 1440);
            }
			
			if (level == "tower")
            {
                maxX = 1;
                maxY = 1;
                mapSize = 900;
                wGrid = new GridMap(Content, "tower", collisionGridSize, graphics);
                warp = true;
                warpMap = "outside1";
                warpTarget = new Vector2(2970, 2070);
            }
			
			if (level == "snowcave")
            {
                maxX = 1;
                maxY = 1;
                mapSize = 1900;
                wGrid = new GridMap(Content, "snowcave", collisionGridSize, graphics);
                warp = true;
                warpMap = "outside1";
                warpTarget = new Vector2(2010, 1350);
            }
			
			if (level == "normalcave")
            {
                maxX = 1;
                maxY = 1;
                mapSize = 1900;
                wGrid = new GridMap(Content, "normalcave", collisionGridSize, graphics);
                warp = true;
                warpMap = "outside1";
                warpTarget = new Vector2(1620, 2610);
            }
			
			if (level == "lavacave")
            {
                maxX = 1;
                maxY = 1;
                mapSize = 1900;
                wGrid = new GridMap(Content, "lavacave", collisionGridSize, graphics);
                warp = true;
                warpMap = "outside1";
                warpTarget = new Vector2(2430, 150);
            }

            // cave0 loads its grid but sets no warp, so warp stays false and warpMap stays null.
            if (level == "cave0")
            {
                maxX = 1;
                maxY = 1;
                mapSize = 1000;
                wGrid = new GridMap(Content, "cave0", collisionGridSize, graphics);
            }
        }

        /// <summary>
        /// Returns null when the constructor matched no level or the parameterless constructor was
        /// used.
        /// </summary>
        public GridMap currentGridMap()
        {
            return wGrid;
        }
    }
}
