/*
 * Holds a single Animation as a tile.
 */
namespace WindowsGame1
{
    class GridTile
    {
        public Animation tile;

        public GridTile(Animation _tile)
        {
            this.tile = _tile;
        }
    }
}
