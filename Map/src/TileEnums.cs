/*
 * Enums naming tile kinds and the corner flags of the two auto-tile variants.
 */
using System;

namespace Map
{
    [Flags]
    public enum AutoTile5Corners { Up = 17, Left = 66, Right = 1032, Down = 640,
                        UpLeft = 4, UpRight = 32, DownRight = 2048, DownLeft = 256 }
    [Flags]
    public enum AutoTile4Corners { TopLeft = 1, TopRight = 2, BottomLeft = 4, BottomRight = 8 }
    //Tiles
    public enum TileType { Tile, Animated, AutoTile4, AutoTile5 }
}
