/*
 * A registered tile set: one texture cut into square tiles laid out in rows, plus its own data
 * grids.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace Map
{
    public class TileSetStruct : BaseObject
    {
        public MapStruct TileSetMap;
        public Texture2D TilesImage;
        /// <summary>
        /// TilesSize.X is the tiles-per-row count that DrawTile divides a tile value by to find its
        /// column and row.
        /// </summary>
        public Point TilesSize;
        public int Index;
        public int DataGridCount;

        public List<CustomDataGridStruct> DataGrids = new List<CustomDataGridStruct>();

        public TileSetStruct(int ID)
            : base(ID)
        {
        }
    }
}
