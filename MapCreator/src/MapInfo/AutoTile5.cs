/*
 * A map cell drawn as four half-size quarters, each cut from a possibly different tile of its
 * AutoTileData according to which neighbours share that data. UpdateValue collects the four
 * orthogonal and four diagonal neighbour flags into Corners. Only when that mask changes does it
 * re-derive CornerValues through the Quarters table. DrawTile then reads CornerValues to draw the
 * quarters. Unlike AutoTile4, cells past the map edge count as not joined.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Map;

namespace Map_Creator.MapInfo
{
	public class AutoTile5 : AutoTile5Struct
	{
	    /// <summary>
	    /// Always -1, since the drawn image comes from CornerValues and not from a single tile
	    /// value.
	    /// </summary>
	    public override short Value { get { return -1; } }
        /// <summary>
        /// Rows are quarters 0 to 3 (top-left, top-right, bottom-left, bottom-right as DrawTile
        /// places them); columns are the 3-bit neighbour code for that quarter, and each entry is
        /// an index into AutoData. Columns 4 to 7 are equal within every row, so once the code's
        /// bit worth 4 is set, the two lower bits no longer change the pick.
        /// </summary>
        public static int[,] Quarters = {  {0, 3, 1, 5, 4, 4, 4, 4 },
                                            {1, 0, 4, 5, 3, 3, 3, 3 },
                                           { 3, 4, 0, 5, 1, 1, 1, 1}, 
                                           {  4, 1, 3, 5, 0, 0, 0, 0} };

        /// <summary>
        /// Source tile indices for the four quarters, in the same order as the Quarters rows; they
        /// start as the quarters of a tile with no neighbours and are only refreshed when the
        /// neighbour flags change.
        /// </summary>
        public int[] CornerValues = new int[4];


        /// <summary>
        /// Throws for data of any other auto-tile type. The tile set comes from AutoData entry 0,
        /// and each quarter starts at column 0 of its Quarters row.
        /// </summary>
        public AutoTile5(AutoTileData aData)
		{
			if(aData.Type != AutoTileType.AutoTile5)
				throw new Exception("Bad AutoTileData Type");
			AutoData = aData;
			TileSetIndex = aData[0].TileSetIndex;
			Type = TileType.AutoTile5;
			for (int i = 0; i < 4; i++)
				CornerValues[i] = AutoData[Quarters[i, 0]].Value;
		}

        /// <summary>
        /// A source tile index maps to the tile set image as column index % TilesSize.X and row
        /// index / TilesSize.X, each times tileSize, and each quarter takes the matching half of
        /// that tile. Example: with tileSize 32 and TilesSize.X 8, CornerValues[1] = 10 reads the
        /// 16x16 area at (80, 32). Quarters are drawn clockwise: 0, 1, 3, then 2.
        /// </summary>
        public override void DrawTile(SpriteBatch batch, MapStruct map, Rectangle destRect, Color color)
        {
            TileSetStruct tileSet = map.TileSets[TileSetIndex];
            int tileSize = map.TileSize;
            int cornerSize = tileSize / 2;

            Rectangle currentDestRect = new Rectangle(destRect.X, destRect.Y, cornerSize, cornerSize);

            batch.Draw(tileSet.TilesImage, currentDestRect, new Rectangle(CornerValues[0] % tileSet.TilesSize.X * tileSize, CornerValues[0] / tileSet.TilesSize.X * tileSize, cornerSize, cornerSize), color);

            currentDestRect.X += cornerSize;
            batch.Draw(tileSet.TilesImage, currentDestRect, new Rectangle(CornerValues[1] % tileSet.TilesSize.X * tileSize + cornerSize, CornerValues[1] / tileSet.TilesSize.X * tileSize, cornerSize, cornerSize), color);

            currentDestRect.Y += cornerSize;
            batch.Draw(tileSet.TilesImage, currentDestRect, new Rectangle(CornerValues[3] % tileSet.TilesSize.X * tileSize + cornerSize, CornerValues[3] / tileSet.TilesSize.X * tileSize + cornerSize, cornerSize, cornerSize), color);

            currentDestRect.X -= cornerSize;
            batch.Draw(tileSet.TilesImage, currentDestRect, new Rectangle(CornerValues[2] % tileSet.TilesSize.X * tileSize, CornerValues[2] / tileSet.TilesSize.X * tileSize + cornerSize, cornerSize, cornerSize), color);
        }

        public override void UpdateValue(TileStructGrid grid, Point pos, bool Recurse = true)
        {
            AutoTile5Corners corners = 0;
            // These flags are true when the cell is on that map edge, in which case the neighbour
            // on that side is never checked.
            bool left = pos.X == 0;
            bool right = pos.X == grid.Size.X - 1;
            bool up = pos.Y == 0;
            bool down = pos.Y == grid.Size.Y - 1;

            if (!left)
            {
                TileStruct tile = grid[pos.X - 1, pos.Y];
                if (tile != null && tile.Type == TileType.AutoTile5 && ((AutoTile5)tile).AutoData == AutoData)
                    corners |= AutoTile5Corners.Left;
            }
            if (!right)
            {
                TileStruct tile = grid[pos.X + 1, pos.Y];
                if (tile != null && tile.Type == TileType.AutoTile5 && ((AutoTile5)tile).AutoData == AutoData)
                    corners |= AutoTile5Corners.Right;
            }
            if (!up)
            {
                TileStruct tile = grid[pos.X, pos.Y - 1];
                if (tile != null && tile.Type == TileType.AutoTile5 && ((AutoTile5)tile).AutoData == AutoData)
                    corners |= AutoTile5Corners.Up;
            }
            if (!down)
            {
                TileStruct tile = grid[pos.X, pos.Y + 1];
                if (tile != null && tile.Type == TileType.AutoTile5 && ((AutoTile5)tile).AutoData == AutoData)
                    corners |= AutoTile5Corners.Down;
            }

            // A diagonal is tested only when both orthogonal neighbours beside it matched, which
            // also keeps the diagonal index inside the grid.
            if (corners.HasFlag(AutoTile5Corners.Right) && corners.HasFlag(AutoTile5Corners.Up))
            {
                TileStruct tile = grid[pos.X + 1, pos.Y - 1];
                if (tile != null && tile.Type == TileType.AutoTile5 && ((AutoTile5)tile).AutoData == AutoData)
                    corners |= AutoTile5Corners.UpRight;
            }
            if (corners.HasFlag(AutoTile5Corners.Left) && corners.HasFlag(AutoTile5Corners.Up))
            {
                TileStruct tile = grid[pos.X - 1, pos.Y - 1];
                if (tile != null && tile.Type == TileType.AutoTile5 && ((AutoTile5)tile).AutoData == AutoData)
                    corners |= AutoTile5Corners.UpLeft;
            }
            if (corners.HasFlag(AutoTile5Corners.Right) && corners.HasFlag(AutoTile5Corners.Down))
            {
                TileStruct tile = grid[pos.X + 1, pos.Y + 1];
                if (tile != null && tile.Type == TileType.AutoTile5 && ((AutoTile5)tile).AutoData == AutoData)
                    corners |= AutoTile5Corners.DownRight;
            }
            if (corners.HasFlag(AutoTile5Corners.Left) && corners.HasFlag(AutoTile5Corners.Down))
            {
                TileStruct tile = grid[pos.X - 1, pos.Y + 1];
                if (tile != null && tile.Type == TileType.AutoTile5 && ((AutoTile5)tile).AutoData == AutoData)
                    corners |= AutoTile5Corners.DownLeft;
            }

            // CornerValues is rebuilt only when the mask changes; the values set in the
            // constructor are the ones for a mask of 0.
            if (Corners != corners)
            {
                Corners = corners;
                int[] newValues = new int[4];
                int tempCorner = (int)Corners;
                // Corners is read as four 3-bit fields: bits 0-2 for quarter 0, up to bits 9-11
                // for quarter 3. Example: a field value of 3 picks Quarters[row, 3], which is 5 in
                // every row, so AutoData[5] supplies that quarter.
                newValues[0] = tempCorner & 7;
                newValues[1] = (tempCorner >> 3) & 7;
                newValues[2] = (tempCorner >> 6) & 7;
                newValues[3] = (tempCorner >> 9) & 7;

                CornerValues[0] = AutoData[Quarters[0,newValues[0]]].Value;
                CornerValues[1] = AutoData[Quarters[1,newValues[1]]].Value;
                CornerValues[2] = AutoData[Quarters[2, newValues[2]]].Value;
                CornerValues[3] = AutoData[Quarters[3, newValues[3]]].Value;
            }
            base.UpdateValue(grid, pos, Recurse);
        }
	}
}
