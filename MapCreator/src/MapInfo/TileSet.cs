/*
 * A tile set image attached to a Map. It holds a grid of plain tiles numbered row by row, grids
 * for defined animated and auto tiles, custom data grids, and editor state such as selection and
 * zoom. Setting CurrentDataGrid and changing the primary set raise static events shared by all
 * instances. Delete rewrites every layer so that cells of this set are cleared and later sets'
 * indices shift down. It then renumbers the remaining sets, picks a new current set and drops the
 * tree node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Map_Creator.Painters;
using Map;

namespace Map_Creator.MapInfo
{
	public class TileSet : TileSetStruct
	{
        private CustomDataGrid currentDataGrid;
	    public ExtendedTreeNode Node;
	    /// <summary>
	    /// Initialised from Map.SelectedMap, so a map must be selected before any TileSet is built.
	    /// </summary>
	    public Selection Selection = new Selection(Map.SelectedMap.TileSize, new Point(1, 1));
        public TileStructGrid SelectionSource;
        public TileGrid Tiles;
        public AnimatedTileGrid DefinedAnimatedTiles;
        public AutoTileGrid DefinedAutoTiles;
        public float Zoom = 1;
		public TileSet(Texture2D image, Point size, int index, Map map, string name, int ID = 0)
			: base(ID)
		{
			TilesImage = image;
			TilesSize = size;
			Index = index;
			AssociatedMap = map;
            Name = name;
            Tiles = new TileGrid(size.X, size.Y);

		    for (int X = 0; X < size.X; X++)
		    {
		        for (int Y = 0; Y < size.Y; Y++)
		        {
                    // Value is the row-major index X + Y * size.X. Example: with 8 columns, cell
                    // (2,1) is 10, matching how AutoTile5.DrawTile turns an index back into an
                    // image position.
                    Tiles[X,Y] = new Tile
                        {
                            TileSetIndex = (short)index,
                            Value = (short)(X + Y * size.X)
                        };
		        }
		    }
            // Both defined-tile grids are as wide as the tile set and 10 rows high.
            DefinedAnimatedTiles = new AnimatedTileGrid(size.X, 10);
            DefinedAutoTiles = new AutoTileGrid(size.X, 10);
		}

        public Map AssociatedMap
        {
            get { return (Map)TileSetMap; }
            set { TileSetMap = value; }
        }

        public static event MapChangedDelegate PrimaryTileSetChanged;
        public static event MapChangedDelegate SelectedDataGridChanged;

	    private void OnSelectedDataGridChanged()
	    {
            // Copied to a local so that a handler removed between the check and the call cannot
            // leave a null delegate.
            var evnt = SelectedDataGridChanged;
            if (evnt != null)
                evnt(AssociatedMap);
	    }

        public static void OnPrimaryTileSetChanged(Map map)
        {
            var evnt = PrimaryTileSetChanged;
            if (evnt != null)
                evnt(map);
        }

        public CustomDataGrid CurrentDataGrid
	    {
	        get { return currentDataGrid; }
	        // Raises SelectedDataGridChanged on every assignment, even when the same grid is
	        // assigned again.
	        set
	        {
	            currentDataGrid = value;
                OnSelectedDataGridChanged();
	        }
	    }

        /// <summary>
        /// Converts tile coordinates to pixels scaled by Zoom, truncating each value. Example:
        /// (2,3,4,1) with TileSize 32 and Zoom 1.5 gives (96,144,192,48).
        /// </summary>
        public Rectangle GetScreenSize(Rectangle tilesRectangle)
        {
			return new Rectangle((int)(tilesRectangle.Location.X * TileSetMap.TileSize * Zoom),
				(int)(tilesRectangle.Location.Y * TileSetMap.TileSize * Zoom),
				(int)(tilesRectangle.Width * TileSetMap.TileSize * Zoom),
				(int)(tilesRectangle.Height * TileSetMap.TileSize * Zoom));
		}

        /// <summary>
        /// Needs Node to be set. The "Data Grids" child node is created on first use, with that
        /// string as both key and text.
        /// </summary>
        public void AddDataGrid(Type dataType, string name)
        {
            var temp = new CustomDataGrid(dataType, TilesSize)
            {
                Map = AssociatedMap,
                AssociatedTileSet = this,
                Name = name
            };
            DataGrids.Add(temp);
            ++DataGridCount;

            var node = new ExtendedTreeNode(temp.Name, NodeType.DataGrid, temp);
            temp.Node = node;

            if (!Node.Nodes.ContainsKey("Data Grids"))
                Node.Nodes.Add("Data Grids", "Data Grids");
            Node.Nodes["Data Grids"].Nodes.Add(node);
        }

        public override void Delete()
	    {
            if (AssociatedMap == null) return;

	        // Asks for confirmation only when some layer uses the set; answering No aborts with
	        // nothing changed.
	        bool used = AssociatedMap.IsTileSetUsed(this);
            if (used && MessageBox.Show("The tile set is used\n" + 
                "do you really want to remove it?\n",
                "Tile Set Remove?", MessageBoxButtons.YesNo) == DialogResult.No)
                return;

            for (int i = 0; i < AssociatedMap.Levels; i++)
            {
                Layer layer = AssociatedMap[i];
                for (int x = 0; x < AssociatedMap.GridSize.X; x++)
                {
                    for (int y = 0; y < AssociatedMap.GridSize.Y; y++)
                    {
                        if (layer[x, y] == null) continue;
                        var tileSetIndex = layer[x, y].TileSetIndex;
                        // Cells of later sets move down one index to follow the renumbering below,
                        // except cells whose Value is -1.
                        if (tileSetIndex == Index)
                            layer[x, y] = null;
                        else if (tileSetIndex > Index && layer[x,y].Value != -1)
                            layer[x, y].TileSetIndex--;
                    }
                }
            }

            AssociatedMap.TileSets.Remove(this);
            // This set's own Index is not changed, so Math.Min(Index, Sets - 1) selects the set
            // that moved into its place, or the last set.
            foreach (var curTileSet in AssociatedMap.TileSets.Where(curTileSet => curTileSet.Index > Index))
                curTileSet.Index--;

            AssociatedMap.Sets--;
            if (AssociatedMap.CurrentTileSet == this)
            {
                if (AssociatedMap.Sets > 0)
                    AssociatedMap.CurrentTileSet = (TileSet)AssociatedMap.TileSets[Math.Min(Index, AssociatedMap.Sets - 1)];
                else
                    AssociatedMap.CurrentTileSet = null;
            }

            // The image texture is disposed here, so the set cannot be drawn after Delete.
            TilesImage.Dispose();

            if(used)
			{
				// Sets Map.SelectedMap to null and then back to the same map, and only when layers
				// were changed.
				Map temp = AssociatedMap;
				Map.SelectedMap = null;
				Map.SelectedMap = temp;
			}

            TreeNode parent = Node.Parent;
	        Node.Remove();
	        if (parent.Nodes.Count == 0) parent.Remove();
            AssociatedMap = null;
            base.Delete();
	    }
	}
}
