/*
 * Holds the tile list for one auto-tile, sized by its type: the first constructor allocates empty
 * slots, the second adopts the caller's array as given.
 */
using System;

namespace Map
{
    public enum AutoTileType { AutoTile4, AutoTile5 }
    public class AutoTileData
    {
        public AutoTileType Type;
        public TileStruct[] Tiles;

        public AutoTileData(AutoTileType type)
        {
            Type = type;
            // AutoTile4 gets 16 slots, AutoTile5 gets 25, all starting null.
            Tiles = new TileStruct[Type == AutoTileType.AutoTile4 ? 16 : 25];
        }

        public AutoTileData(AutoTileType type, TileStruct[] tiles)
        {
            Type = type;
            Tiles = tiles;
        }

        public TileStruct this[int pos]
        {get { return Tiles[pos];}}
    }
}
