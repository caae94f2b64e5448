using System;

namespace Map
{
    [Flags]
    public enum AutoTile5Corners { Up = 17, Left = 66, Right = 1032, Down = 640,
                        UpLeft = 4, UpRight = 32, DownRight = 2048, DownLeft = 256 }
    [Flags]
    public enum AutoTile4Corners { UpLeft = 1, UpRight = 2, DownLeft = 4, DownRight = 8 }
    //Tiles
    public enum TileType { Regular, Animated, Auto4, AutoDP }
}
