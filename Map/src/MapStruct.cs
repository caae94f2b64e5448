/*
 * Root map object, registered by id through BaseObject, owning lists of layers, tile sets, data
 * grids and object layers. The count fields sit beside those lists, and nothing here keeps them
 * equal to the list sizes.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace Map
{
    public class MapStruct : BaseObject
    {
        public List<LayerStruct> Layers = new List<LayerStruct>();
        public List<TileSetStruct> TileSets = new List<TileSetStruct>();
        public List<CustomDataGridStruct> DataGrids = new List<CustomDataGridStruct>();
        public List<ObjectLayerStruct> ObjectLayers = new List<ObjectLayerStruct>();

        public Point GridSize;
        /// <summary>
        /// TileSize is the pixel edge of one square tile, used by DrawTile for the source cell.
        /// </summary>
        public int TileSize, Levels, Sets, DataGridCount, ObjectLayerCount;

        public MapStruct(int ID)
            : base(ID)
        {
        }
    }
}
