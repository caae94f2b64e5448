/*
 * Reports the value of the frame picked by one counter shared by all animated tiles.
 */
using Map;

namespace Map_Creator.MapInfo
{
    public class AnimatedTile : AnimatedTileStruct
    {
        new public static decimal GlobalFrame;

        public override short Value
        {
            get
            {
                // For three frames and GlobalFrame 7.5: 7.5 % 3 is 1.5, truncated to frame 1.
                return Frames[(int)(GlobalFrame % Frames.Length)].Value;
            }
        }

        public AnimatedTile()
        {
            this.Type = TileType.Animated;
        }
    }
}
