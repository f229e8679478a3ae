/*
 * Keeps a tile grid where 1 counts as a collision, with 0 and -1 marking open and unfilled cells,
 * sized for a 3600-pixel-square area. Object collision maps are stamped in at the tile under their
 * draw position. Non-walkable objects set 1s first, then walkable objects reset their 1 cells to
 * 0, so walkable wins where the two overlap. Check methods overlay a mover's map on the grid at a
 * proposed position; the X and Y variants mix old and new coordinates to test one axis at a time.
 * Checks also copy grid values back into the passed map.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace WindowsGame1
{
    class TopDown2DCollisionMap
    {
        public int GridSize;

        public short[,] collisionMap;

        public List<InteractiveObject> NonWalkableLayer = new List<InteractiveObject>();

        public List<InteractiveObject> WalkableLayer = new List<InteractiveObject>();

        private int collisionForgivness = 1;

        public TopDown2DCollisionMap(int screenWidth, int screenHeight, int gridSize)
        {
            this.GridSize = gridSize;
            // With gridSize 32, 3600 / 32 = 112, so the grid is 113 by 113 tiles; a gridSize of 0
            // throws.
            collisionMap = new short[3600 / this.GridSize + 1, 3600 / this.GridSize + 1];
        }

        public int GetCollisionMapXLength()
        {
            return collisionMap.GetLength(0);
        }
        public int GetCollisionMapYLength()
        {
            return collisionMap.GetLength(1);
        }

        public short GetCollisionMapValue(int x, int y)
        {
            return collisionMap[x, y];
        }

        /// <summary>
        /// Clears the whole rectangle the map covers to 0, whatever its values. A map reaching past
        /// the grid edge throws IndexOutOfRangeException.
        /// </summary>
        public void removeCollisionMap(Vector2 position, short[,] map)
        {
            Vector2 gridPosition = toCollisionMapGridPos(position);
            for (int i = 0; i < map.GetLength(0); i++)
            {
                for (int j = 0; j < map.GetLength(1); j++)
                {
                    collisionMap[(int)gridPosition.X + i, (int)gridPosition.Y + j] = 0;
                }
            }
        }

        public void addCollisionMap(Vector2 position, short[,] map)
        {
            Vector2 gridPosition = toCollisionMapGridPos(position);
            for (int i = 0; i < map.GetLength(0); i++)
            {
                for (int j = 0; j < map.GetLength(1); j++)
                {
                    if (map[i, j] == 1)
                    {
                        collisionMap[(int)gridPosition.X + i, (int)gridPosition.Y + j] = 1;
                    }
                }
            }
        }

        public void addWalkableMap(Vector2 position, short[,] map)
        {
            Vector2 gridPosition = toCollisionMapGridPos(position);
            for (int i = 0; i < map.GetLength(0); i++)
            {
                for (int j = 0; j < map.GetLength(1); j++)
                {
                    // Cells the object marks with 1 become 0, reopening them even if a
                    // non-walkable object blocked them.
                    if (map[i, j] == 1)
                    {
                        collisionMap[(int)gridPosition.X + i, (int)gridPosition.Y + j] = 0;
                    }
                }
            }
        }

        public Vector2 toCollisionMapGridPos(Vector2 position)
        {
            // Coordinates are truncated to int before dividing, so positions within a tile share
            // its index. With GridSize 32, x 70 gives tile 2, and -10 gives tile 0.
            return new Vector2((int)position.X / GridSize, (int)position.Y / GridSize);
        }

        /// <summary>
        /// Non-walkable objects go first so the walkable pass can reopen the cells they share.
        /// </summary>
        public void CreateCollisionGrid()
        {
            foreach (InteractiveObject gridObject in NonWalkableLayer)
            {
                addCollisionMap(gridObject.drawPosition, gridObject.collisionMap);
            }

            foreach (InteractiveObject gridObject in WalkableLayer)
            {
                addWalkableMap(gridObject.drawPosition, gridObject.collisionMap);
            }
        }

        /// <summary>
        /// Compares each map cell, from collisionForgivness onward, with the grid tile at the same
        /// offset from newPosition's tile. Any blocked tile makes the result true.
        /// </summary>
        public bool CheckForCollision(Vector2 newPosition, short[,] map)
        {
            Vector2 gridPosition = toCollisionMapGridPos(newPosition);

            bool collision = false;

            for (int i = collisionForgivness; i < map.GetLength(0); i++)
            {
                for (int j = collisionForgivness; j < map.GetLength(1); j++)
                {
                    // Strict > 0 skips grid row and column 0 as well as anything off the edge.
                    // Out-of-range cells never collide and leave their map entry untouched.
                    if ((int)gridPosition.X + i > 0 && (int)gridPosition.X + i < collisionMap.GetLength(0)
                            && (int)gridPosition.Y + j > 0 && (int)gridPosition.Y + j < collisionMap.GetLength(1))
                    {
                        if (collisionMap[(int)gridPosition.X + i, (int)gridPosition.Y + j] == 1)
                        {
                            map[i, j] = 1;
                            collision = true;
                        }
                        else
                        {
                            map[i, j] = 0;
                        }
                    }
                }
            }

            if (collision)
            {
                return true;
            }

            return false;
        }

        public bool CheckForXCollision(Vector2 oldPosition, short[,] map, Vector2 newPosition)
        {
            // Uses the new X with the old Y; CheckForYCollision mirrors this with the old X and
            // new Y.
            Vector2 gridPosition = toCollisionMapGridPos(new Vector2(newPosition.X, oldPosition.Y));

            bool collision = false;

            for (int i = collisionForgivness; i < map.GetLength(0); i++)
            {
                for (int j = collisionForgivness; j < map.GetLength(1); j++)
                {
                    if ((int)gridPosition.X + i > 0 && (int)gridPosition.X + i < collisionMap.GetLength(0)
                            && (int)gridPosition.Y + j > 0 && (int)gridPosition.Y + j < collisionMap.GetLength(1))
                    {
                        if (collisionMap[(int)gridPosition.X + i, (int)gridPosition.Y + j] == 1)
                        {
                            map[i, j] = 1;
                            collision = true;
                        }
                        else
                        {
                            map[i, j] = 0;
                        }
                    }
                }
            }

            if (collision)
            {
                return true;
            }

            return false;
        }

        public bool CheckForYCollision(Vector2 oldPosition, short[,] map, Vector2 newPosition)
        {
            Vector2 gridPosition = toCollisionMapGridPos(new Vector2(oldPosition.X, newPosition.Y));

            bool collision = false;

            for (int i = collisionForgivness; i < map.GetLength(0); i++)
            {
                for (int j = collisionForgivness; j < map.GetLength(1); j++)
                {
                    if ((int)gridPosition.X + i > 0 && (int)gridPosition.X + i < collisionMap.GetLength(0)
                            && (int)gridPosition.Y + j > 0 && (int)gridPosition.Y + j < collisionMap.GetLength(1))
                    {
                        if (collisionMap[(int)gridPosition.X + i, (int)gridPosition.Y + j] == 1)
                        {
                            map[i, j] = 1;
                            collision = true;
                        }
                        else
                        {
                            map[i, j] = 0;
                        }
                    }
                }
            }

            if (collision)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets every cell to -1, the value NeedToFill looks for; the add methods overwrite only
        /// cells they touch, and -1 never counts as a collision.
        /// </summary>
        public void CreateBlankCollisionGrid()
        {
            for (int i = 0; i <= collisionMap.GetLength(0) - 1; i++)
            {
                for (int j = 0; j <= collisionMap.GetLength(1) - 1; j++)
                {
                    collisionMap[i, j] = -1;
                }
            }
        }

        /// <summary>
        /// Returns true only while this tile still holds -1 from CreateBlankCollisionGrid. An
        /// off-grid position throws IndexOutOfRangeException.
        /// </summary>
        public bool NeedToFill(Vector2 drawPosition)
        {
            Vector2 CollisionGridPosition = toCollisionMapGridPos(drawPosition);

            if (collisionMap[(int)CollisionGridPosition.X, (int)CollisionGridPosition.Y] == -1)
            {
                return true;
            }

            return false;
        }
    }
}
