/*
 * A fixed-size grid for animated tiles whose indexer reads and writes its backing array directly.
 */
using Map;

namespace Map_Creator.MapInfo
{
    public class AnimatedTileGrid : TileStructGrid
    {
        public override TileStruct this[int x, int y]
        {
            get
            {
                return tiles[x, y];
            }
            set
            {
                // The array's runtime element type is AnimatedTile, so storing another tile type
                // throws ArrayTypeMismatchException.
                tiles[x, y] = value;
            }
        }

        public AnimatedTileGrid(int x, int y)
        {
            this.Size = new Microsoft.Xna.Framework.Point(x, y);

            tiles = new AnimatedTile[x, y];
        }
    }
}
