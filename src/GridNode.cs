namespace WindowsGame1
{
    // This class stores a tile, an elevation, and defines the tile's Walkable status.
    class GridNode
    {
        public int elevation;
        public Animation tile;
        /// <summary>
        /// Nodes are walkable unless set otherwise; each node owns its own AnimationPlayer.
        /// </summary>
        public bool isWalkable = true;
        public AnimationPlayer tilePlayer = new AnimationPlayer();
    }
}
