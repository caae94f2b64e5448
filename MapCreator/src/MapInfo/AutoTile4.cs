/*
 * Represents a map cell whose drawn tile is picked from its AutoTileData, based on which of its
 * four corners join up with matching neighbours. The constructor seeds the value from the first
 * non-null tile in the data. UpdateValue later replaces that value: it builds a four-flag mask
 * from 2x2 block checks and looks the mask up in AutoData. It stores both the looked-up value and
 * the mask, then hands over to the base UpdateValue with the Recurse flag.
 */
using System;
using Microsoft.Xna.Framework;
using Map;

namespace Map_Creator.MapInfo
{
	public class AutoTile4 : AutoTile4Struct
	{
		/// <summary>
		/// Tile value last chosen for this cell; -1 when AutoData has no entry for the current
		/// corner mask.
		/// </summary>
		short realValue;

		/// <summary>
		/// Throws for data of any other auto-tile type. The starting value and tile set come from
		/// the first non-null entry of AutoData.Tiles, whatever its position in that array.
		/// </summary>
		public AutoTile4(AutoTileData aData)
		{
			if(aData.Type != AutoTileType.AutoTile4)
				throw new Exception("Bad AutoTileData Type");
			Type = TileType.AutoTile4;
			AutoData = aData;
			TileStruct temp = System.Array.Find(AutoData.Tiles, t => t != null);
			
			realValue = temp.Value;
			TileSetIndex = temp.TileSetIndex;
		}

        public override short Value { get { return realValue; } }
		
		/// <summary>
		/// True only when the 2x2 block whose top-left cell is pos (pos, the cell to its right, the
		/// cell below it and the diagonal) holds AutoTile4 cells sharing this AutoData reference;
		/// callers keep that block inside the grid through their bounds checks.
		/// </summary>
		bool CheckCorner(TileStructGrid grid, Point pos)
		{
			AutoTile4 temp = grid[pos.X + 1, pos.Y] as AutoTile4;
			if (temp == null || temp.AutoData != AutoData) return false;
			temp = grid[pos.X, pos.Y + 1] as AutoTile4;
			if (temp == null || temp.AutoData != AutoData) return false;
            temp = grid[pos.X + 1, pos.Y + 1] as AutoTile4;
			if (temp == null || temp.AutoData != AutoData) return false;
            temp = grid[pos.X, pos.Y] as AutoTile4;
			if (temp == null || temp.AutoData != AutoData) return false;
			return true;
		}

		/// <summary>
		/// Single-cell variant of CheckCorner, used where the cell sits on a map edge and no full
		/// 2x2 block exists for that corner.
		/// </summary>
		bool CheckTile(TileStructGrid grid, Point pos)
		{
            AutoTile4 temp = grid[pos] as AutoTile4;
			if (temp == null || temp.AutoData != AutoData) return false;
			return true;
		}

        /// <summary>
        /// Each corner has four cases. Inside the map, it tests the 2x2 block that contains this
        /// cell and that corner. On one edge, it tests only the neighbour along the edge. In a map
        /// corner cell that lies on both edges, it sets the flag outright, so the map border counts
        /// as joined.
        /// </summary>
        public override void UpdateValue(TileStructGrid grid, Point pos, bool Recurse = true)
        {
            AutoTile4Corners corners = 0;

            // Example: a cell at (3,0) in the top row skips the block test and sets TopLeft only
            // if (2,0) matches; the cell at (0,0) sets TopLeft unconditionally.
            if (pos.X > 0 && pos.Y > 0)
            {
                if (CheckCorner(grid, new Point(pos.X - 1, pos.Y - 1)))
                    corners |= AutoTile4Corners.TopLeft;
            }
            else if (pos.X != 0)
            {
                if (CheckTile(grid, new Point(pos.X - 1, pos.Y)))
                    corners |= AutoTile4Corners.TopLeft;
            }
            else if (pos.Y != 0)
            {
                if (CheckTile(grid, new Point(pos.X, pos.Y - 1)))
                    corners |= AutoTile4Corners.TopLeft;
            }
            else corners |= AutoTile4Corners.TopLeft;

            // The block starting at (X, Y-1) covers this cell, the one to its right and the two
            // cells above them.
            if (pos.X < grid.Size.X - 1 && pos.Y > 0)
            {
                if (CheckCorner(grid, new Point(pos.X, pos.Y - 1)))
                    corners |= AutoTile4Corners.TopRight;
            }
            else if (pos.X != grid.Size.X - 1)
            {
                if (CheckTile(grid, new Point(pos.X + 1, pos.Y)))
                    corners |= AutoTile4Corners.TopRight;
            }
            else if (pos.Y != 0)
            {
                if (CheckTile(grid, new Point(pos.X, pos.Y - 1)))
                    corners |= AutoTile4Corners.TopRight;
            }
            else corners |= AutoTile4Corners.TopRight;

            if (pos.X > 0 && pos.Y < grid.Size.Y - 1)
            {
                if (CheckCorner(grid, new Point(pos.X - 1, pos.Y)))
                    corners |= AutoTile4Corners.BottomLeft;
            }
            else if (pos.X != 0)
            {
                if (CheckTile(grid, new Point(pos.X - 1, pos.Y)))
                    corners |= AutoTile4Corners.BottomLeft;
            }
            else if (pos.Y != grid.Size.Y - 1)
            {
                if (CheckTile(grid, new Point(pos.X, pos.Y + 1)))
                    corners |= AutoTile4Corners.BottomLeft;
            }
            else corners |= AutoTile4Corners.BottomLeft;

            // The block starting at this cell covers it, its right and lower neighbours and the
            // lower-right diagonal.
            if (pos.X < grid.Size.X - 1 && pos.Y < grid.Size.Y - 1)
            {
                if (CheckCorner(grid, new Point(pos.X, pos.Y)))
                    corners |= AutoTile4Corners.BottomRight;
            }
            else if (pos.X != grid.Size.X - 1)
            {
                if (CheckTile(grid, new Point(pos.X + 1, pos.Y)))
                    corners |= AutoTile4Corners.BottomRight;
            }
            else if (pos.Y != grid.Size.Y - 1)
            {
                if (CheckTile(grid, new Point(pos.X, pos.Y + 1)))
                    corners |= AutoTile4Corners.BottomRight;
            }
            else corners |= AutoTile4Corners.BottomRight;

            // The combined flag value is used directly as an index into AutoData, so every
            // possible mask needs a slot there; an empty slot yields -1.
            if (AutoData[(int)corners] == null)
                realValue = -1;
            else
                realValue = AutoData[(int)corners].Value;
            Corners = corners;

			base.UpdateValue(grid, pos, Recurse);
		}
	}
}
