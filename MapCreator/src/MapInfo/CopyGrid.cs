/*
 * Holds a rectangular clipboard of map cells: Copy captures cell references from a grid, and Paste
 * writes them back, repeated across a destination rectangle. Reads through the indexer hand out
 * auto tiles as fresh instances, so each pasted cell computes its own neighbour state. Paste then
 * calls UpdateValue on every non-null cell it placed.
 */
using Microsoft.Xna.Framework;
using Map;

namespace Map_Creator.MapInfo
{
    class CopyGrid : TileStructGrid
    {
        /// <summary>
        /// Tile and AnimatedTile cells are returned as the same shared object, AutoTile4 and
        /// AutoTile5 cells are rebuilt from their AutoData, and any other runtime type reads as
        /// null.
        /// </summary>
        public override TileStruct this[int x, int y] 
        {
            get 
            {
                if (tiles[x, y] == null) return null;
                switch (tiles[x, y].GetType().Name)
                {
                    case "Tile":
                        return tiles[x, y];
                    case "AnimatedTile":
                        return tiles[x, y];
                    case "AutoTile4":
                        return new AutoTile4((tiles[x, y] as AutoTile4).AutoData);
                    case "AutoTile5":
                        return new AutoTile5((tiles[x, y] as AutoTile5).AutoData);
                    default:
                        return null;
                }
            }
            set
            {
                base[x, y] = value;
            }
        }

        public CopyGrid(int x, int y)
        {
            tiles = new TileStruct[x, y];

            Size = new Point(x, y);
        }

        /// <summary>
        /// Stores references straight into tiles without going through the indexer, so no auto tile
        /// is cloned at this stage.
        /// </summary>
        public static CopyGrid Copy(TileStructGrid grid, Rectangle sourceRect)
        {
            var copyGrid = new CopyGrid(sourceRect.Width, sourceRect.Height);
            for (int x = 0; x < sourceRect.Width; x++)
                for (int y = 0; y < sourceRect.Height; y++)
                    copyGrid.tiles[x, y] = grid[sourceRect.Left + x, sourceRect.Top + y];            

            return copyGrid;
        }

        public void Paste(TileStructGrid grid, Rectangle destRectangle)
        {
            var copySize = new Point(tiles.GetLength(0), tiles.GetLength(1));
            // The copy repeats across the destination by modulo. Example: a 2x2 copy pasted into a
            // 5x3 rectangle puts copy column 0 at offsets 0, 2 and 4. Null copy cells clear the
            // destination cell.
            for (int x = 0; x < destRectangle.Width; x++)
                for (int y = 0; y < destRectangle.Height; y++)
                {
                    TileStruct tempTile = this[x % copySize.X, y % copySize.Y];
                    Point tempPos = new Point(destRectangle.Left + x, destRectangle.Top + y);
                    grid[tempPos.X, tempPos.Y] = tempTile;
                    if(tempTile != null)
                        tempTile.UpdateValue(grid, tempPos);
                }
        }
    }
}
