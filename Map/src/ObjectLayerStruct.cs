/*
 * A registered layer whose two-dimensional grid holds, per cell, a string-to-string dictionary
 * named ObjectData.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Map
{
    public class ObjectData : Dictionary<string, string> { }
    public class ObjectLayerStruct : BaseObject
    {
        public MapStruct Map;
        /// <summary>
        /// The constructor does not allocate this grid.
        /// </summary>
        public ObjectData[,] Data;

        public ObjectLayerStruct(int ID)
            : base(ID)
        {
        }
    }
}
