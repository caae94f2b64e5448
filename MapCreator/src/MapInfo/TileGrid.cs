/*
 * Fixed-size tile grid: the constructor records the size and allocates a Tile array, and the
 * indexer reads and writes that array directly.
 */
using Map;
using Microsoft.Xna.Framework;

namespace Map_Creator.MapInfo
{
    public class TileGrid : TileStructGrid
    {
        public override TileStruct this[int x, int y]
        {
            get
            {
                return tiles[x, y];
            }
            set
            {
                tiles[x, y] = value;
            }
        }

        public TileGrid(int x, int y)
        {
            Size = new Point(x, y);
            tiles = new Tile[x, y];
        }
    }
}
