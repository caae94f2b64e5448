/*
 * A tile layer bound to a Map. It owns a grid of tile cells sized to the map, indexed by
 * coordinates or by a point, plus a tree node shown in the editor. Delete unlinks the layer from
 * the map, closes the gap in level numbers and moves the current-layer selection. It also removes
 * the layer's tree node, along with the parent node if that parent is left empty.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Map;

namespace Map_Creator.MapInfo
{
    public class Layer : LayerStruct
    {
        public ExtendedTreeNode Node;
        public Map AssociatedMap { get { return (Map)this.Map; } set { this.Map = value; } }
        public int opacity = 100;
        public Layer(int level, Map map, short defaultValue, int ID = 0)
            : base(ID)
        {
            Level = level;
            AssociatedMap = map;
            data = new TileStructGrid(AssociatedMap.GridSize.X, AssociatedMap.GridSize.Y);
			// With -1 the layer starts empty; otherwise every cell refers to the same Tile object
			// from tile set 0.
			if(defaultValue != -1)
			{
            	var defaultTile = new Tile { TileSetIndex = 0, Value = defaultValue };
	            int x, y;
	            for (x = 0; x < AssociatedMap.GridSize.X; x++)
	                for (y = 0; y < AssociatedMap.GridSize.Y; y++)
	                    data[x, y] = defaultTile;
			}
        }

        public Layer(int ID = 0) : base(ID) { }

        public TileStruct this[int X, int Y]
        {
            get
            {
                return data[X, Y];
            }
            set
            {
                data[X, Y] = value;
            }
        }

        public TileStruct this[Point pos]
        {
            get 
            {
                return data[pos.X, pos.Y];
            }
            set
            {
                data[pos.X, pos.Y] = value;
            }
        }

        /// <summary>
        /// Does nothing once the layer is detached. This layer's own Level is not changed, so it
        /// still names the slot it left. Example: deleting level 2 of three layers leaves Levels at
        /// 2 and picks level Math.Min(2, 1) = 1 as current.
        /// </summary>
        public override void Delete()
        {
            if (AssociatedMap == null) return;
            AssociatedMap.Layers.Remove(this);
            foreach (var curLayer in AssociatedMap.Layers.Where(curLayer => curLayer.Level > Level))
                curLayer.Level--;
            AssociatedMap.Levels--;
            // Listeners redraw without the layer also when the current layer stays.
            if (AssociatedMap.CurrentLayer != this)
                AssociatedMap.CurrentLayer = AssociatedMap.CurrentLayer;
            if(AssociatedMap.CurrentLayer == this)
                if (AssociatedMap.Levels > 0)
                    AssociatedMap.CurrentLayer = AssociatedMap[Math.Min(Level, AssociatedMap.Levels - 1)];
                else
                    AssociatedMap.CurrentLayer = null;

	        // Requires Node to have a parent; that parent is removed once its last child is gone.
	        TreeNode parent = Node.Parent;
	        Node.Remove();
	        if(parent.Nodes.Count == 0) parent.Remove();

            // Cleared so that a second Delete returns at the first check.
            AssociatedMap = null;
            base.Delete();
        }
    }
}
