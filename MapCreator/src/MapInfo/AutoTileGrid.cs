using Map;

//grid of the autotile structs, gets tiles based on the auto tile datas
namespace Map_Creator.MapInfo
{
    public class AutoTileGrid : TileStructGrid
    {
        /// <summary>
        /// Only the auto-tile data is stored per cell; the indexer wraps it in a new AutoTile4 or
        /// AutoTile5 on each read.
        /// </summary>
        AutoTileData[,] tiles;

        public override TileStruct this[int x, int y]
        {
            get
            {
                AutoTileData autoData = tiles[x, y];

                // An empty cell and a data type that is neither AutoTile4 nor AutoTile5 both read back
                // as null.
                if (autoData == null)
                    return null;

                else if (autoData.Type == AutoTileType.AutoTile4)
                    return new AutoTile4(autoData);

                else if (autoData.Type == AutoTileType.AutoTile5)
                    return new AutoTile5(autoData);

                return null;
            }
            set
            {
                // Null clears the cell; writes of any other tile type are silently ignored.
                if (value == null)
                    tiles[x, y] = null;

                else if (value.Type == TileType.AutoTile4)
                    tiles[x, y] = (value as AutoTile4).AutoData;

                else if (value.Type == TileType.AutoTile5)
                    tiles[x, y] = (value as AutoTile5).AutoData;
            }
        }

        public AutoTileGrid(int x, int y)
        {
            this.Size = new Microsoft.Xna.Framework.Point(x, y);

            tiles = new AutoTileData[x, y];
        }
    }
}
