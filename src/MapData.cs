/*
 * A collision grid lookup by map name; it returns null for every name.
 */
namespace WindowsGame1
{
    public static class MapData
    {
        public static short[,] GetMapCollisionMap(string mapName)
        {
            return null;
        }
    }
}
