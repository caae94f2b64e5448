/*
 * Registered map object describing a grid of arbitrary values: an untyped Array beside a Type
 * field and grid size, tied to a map and tile set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Map
{
    public class CustomDataGridStruct : BaseObject
    {
        public MapStruct Map;
        public TileSetStruct TileSet;
        public Point GridSize;
        public Type DataType;
        public Array Data;

        /// <summary>
        /// An ID of 0 makes BaseObject assign the next free id.
        /// </summary>
        public CustomDataGridStruct(int ID)
            : base(ID)
        {
        }
    }
}
