/*
 * Tile subclass pairing shared auto-tile data with AutoTile5Corners flags, initially empty.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Map
{
    public class AutoTile5Struct : TileStruct
    {
        public AutoTileData AutoData;
        public AutoTile5Corners Corners = 0;
    }
}
