/*
 * Base tile: holds an index into a map's tile set and draws the matching square from that set's
 * texture. UpdateValue lets a changed tile ask its up to eight neighbours to refresh, passing
 * false so each neighbour does not spread the update further. Subclasses can override both
 * methods.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Map
{
    public class TileStruct
    {
        /// <summary>
        /// Fills every cell with a fresh plain tile, so no entry starts null.
        /// </summary>
        public static TileStruct[,] Array(int x, int y)
        {
            var grid = new TileStruct[x, y];

            for (int i = 0; i < x; i++)
            {
                for (int j = 0; j < y; j++)
                {
                    grid[i, j] = new TileStruct();
                }
            }

            return grid;
        }

        public virtual short Value {get;set;}

        public TileType Type = TileType.Tile;
        public short TileSetIndex;

        public virtual void UpdateValue(TileStructGrid grid, Point pos, bool Recurse = true)
        {
            // Neighbour calls pass false, so the base class does nothing for them and the update
            // stops after one ring.
            if (!Recurse) return;

            // At corner (0,0) the bounds check leaves only three neighbours.
            Rectangle inBounds = new Rectangle(0, 0, grid.Size.X, grid.Size.Y);
            for (int dx = -1; dx <= 1; dx++)
            {
                for (int dy = -1; dy <= 1; dy++)
                {
                    Point p = new Point(pos.X + dx, pos.Y + dy);
                    if (p == pos) continue;
                    if (!inBounds.Contains(p)) continue;
                    var tile = grid[p];
                    if (tile != null) tile.UpdateValue(grid, p, false);
                }
            }
        }

        public virtual void DrawTile(SpriteBatch batch, MapStruct map, Rectangle destRect, Color color)
        {
            // A value of -1 marks an empty cell and draws nothing.
            if (Value == -1) return;
            int size = map.TileSize;
            TileSetStruct set = map.TileSets[TileSetIndex];

            // Example: Value 7, four tiles per row, size 32 gives source column 3, row 1, origin
            // (96,32).
            batch.Draw(set.TilesImage, destRect, new Rectangle(Value % set.TilesSize.X * size, Value / set.TilesSize.X * size, size, size), color);
        }
    }
}
