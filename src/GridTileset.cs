/*
 * Holds GridTile entries looked up by string name, with one tile per key.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WindowsGame1
{
    class GridTileset
    {
        public Dictionary<string, GridTile> tiles = new Dictionary<string, GridTile>();
    }
}
