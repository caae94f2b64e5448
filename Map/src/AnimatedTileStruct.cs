/*
 * Tile subclass holding further tiles in Frames; it adds no behaviour.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Map
{
    public class AnimatedTileStruct : TileStruct
    {
        public TileStruct[] Frames;

        public AnimatedTileStruct()
        {
        }
    }
}
