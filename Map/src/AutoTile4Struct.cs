/*
 * Tile subclass pairing shared auto-tile data with corner flags, initially none set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Map
{
    public class AutoTile4Struct : TileStruct
    {
        public AutoTileData AutoData;
        public AutoTile4Corners Corners = 0;
    }
}
