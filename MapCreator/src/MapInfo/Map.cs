/*
 * Map adds editor state on top of a shared map structure. It keeps the selected map in a static
 * field, and each map holds its current layer, tile set, data grid and object layer, whose setters
 * raise static change events. The Add methods build a layer, tile set, data grid or object layer,
 * append it to the base collections, raise the matching count and hang a tree node under a named
 * group node of the map's own Node, so Node must be set before any of them runs. Fill stamps the
 * tile set's selection into the current layer, and ChangeZoom bounds the on-screen tile size and
 * announces it.
 */
#region Using Statements
using System.Collections.Generic;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;




using Map_Creator.Painters;
using Map_Creator.MainForm.Controls;
using Map_Creator.RedoUndo;
using Map_Creator.RedoUndo.Actions;
#endregion

namespace Map_Creator.MapInfo
{
    /// <summary>
    /// Class To Represent A Map
    /// </summary>
    public class Map : global::Map.MapStruct
    {
        #region Static Fields

        /// <summary>
        /// The one map being edited, shared by all instances; it is changed through SelectedMap so
        /// that SelectedMapChanged fires.
        /// </summary>
        private static Map selectedMap;
        
        #endregion

        #region Events

        /// <summary>
        /// These events are static, so a handler subscribes once and receives the raising map as
        /// its argument. The layer, data grid and object layer events fire for any map whose setter
        /// is used, not only the selected one.
        /// </summary>
        public static event MapChangedDelegate ZoomedSizeChanged;
        public static event MapChangedDelegate SelectedMapChanged;
        public static event MapChangedDelegate SelectedLayerChanged;
        public static event MapChangedDelegate SelectedDataGridChanged;
        public static event MapChangedDelegate SelectedObjectLayerChanged;

        #endregion

        #region Properties

        public static Map SelectedMap
        {
            get { 
                return selectedMap;
            }

            set
            {
                // Assigning the same map again returns before any event fires. Null is accepted
                // (Delete assigns it), and handlers and TileSet.OnPrimaryTileSetChanged then
                // receive null.
                if (value == selectedMap)
                    return;

                selectedMap = value;
                OnSelectedMapChanged(selectedMap);
            }
        }

        #endregion

        #region Map Fields

        public ExtendedTreeNode Node;
        /// <summary>
        /// On-screen pixel size of one tile, used by GetScreenSize. The sized constructor resets it
        /// to the real tile size, and ChangeZoom keeps it between 1 and 3.6 times TileSize.
        /// </summary>
        public int ZoomedTileSize = 32;

        private Layer currentLayer;
        private TileSet currentTileSet;
        private CustomDataGrid currentDataGrid;
        private ObjectLayer currentObjectLayer;
        /// <summary>
        /// The selected tile rectangle on this map; only the sized constructor creates it, so it is
        /// null after Map(int).
        /// </summary>
        public Selection Selection;
        
        #endregion

        #region Event Invokation Methods

        private void OnSelectedObjectLayerChanged()
        {
            if (SelectedObjectLayerChanged != null)
                SelectedObjectLayerChanged(this);
        }

        private void OnSelectedDataGridChanged()
        {
            if (SelectedDataGridChanged != null)
                SelectedDataGridChanged(this);
        }

        private void OnSelectedLayerChanged()
        {
            if (SelectedLayerChanged != null)
                SelectedLayerChanged(this);
        }

        private static void OnSelectedMapChanged(Map map)
        {
            if (SelectedMapChanged != null)
                SelectedMapChanged(map);

            // A newly selected map brings its own current tile set, so the primary tile set notice
            // is raised here as well as in CurrentTileSet.
            TileSet.OnPrimaryTileSetChanged(map);
        }

        private void OnZoomedSizeChanged()
        {
            if (ZoomedSizeChanged != null) 
                ZoomedSizeChanged(this);
        }

        #endregion

        #region Accessors

        /// <summary>
        /// The setter raises SelectedLayerChanged even when the same layer is assigned again,
        /// unlike SelectedMap.
        /// </summary>
        public Layer CurrentLayer
        {
            set
            {
                currentLayer = value;
                OnSelectedLayerChanged();
            }

            get { return currentLayer; }
        }

        public CustomDataGrid CurrentDataGrid
        {
            set
            {
                currentDataGrid = value;
                OnSelectedDataGridChanged();
            }

            get { return currentDataGrid; }
        }

        public ObjectLayer CurrentObjectLayer
        {
            get { return currentObjectLayer; }

            set
            {
                currentObjectLayer = value;
                OnSelectedObjectLayerChanged();
            }
        }

        public TileSet CurrentTileSet
        {
            set
            {
                currentTileSet = value;

                // Only the selected map's tile set counts as primary, so changing the tile set of
                // another map raises nothing.
                if (this == selectedMap)
                    TileSet.OnPrimaryTileSetChanged(this);
            }

            get
            {
                return currentTileSet;
            }
        }

        /// <summary>
        /// Used To Get A Certain Layer
        /// </summary>
        /// <param name="level">The Level Of The Layer(starts at zero, top Layer)</param>
        /// <returns>Returns The Layer Of Level level or returns null if "level" Layer doesn't exist</returns>
        public Layer this[int level]
        {
            get
            {
                // A linear search in list order; when no layer has that level, Find returns null
                // and the cast keeps it null.
                return (Layer) Layers.Find(l => l.Level == level);
            }
        }

        /// <summary>
        /// Used To Get A Certain Layer
        /// </summary>
        /// <param name="name">Layer Name</param>
        /// <returns>Returns The Layer "name" or returns null if "name" Layer doesn't exist</returns>
        public Layer this[string name]
        {
            // If several layers share a name, the first one in the list is returned.
            get { return (Layer) Layers.Find(l => l.Name == name); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a New Map Object
        /// </summary>
        /// <param name="size">Map Size In Tiles</param>
        /// <param name="tileSize">Tile Size In Pixels</param>
        /// <param name="ID">The ID Of The Object</param>
        public Map(Point size, int tileSize, int ID = 0)
            : base(ID)
        {
            GridSize = size;

            TileSize = tileSize;
            ZoomedTileSize = tileSize;
            Selection = new Selection(TileSize, new Point());
        }

        /// <summary>
        /// This constructor sets none of GridSize, TileSize, ZoomedTileSize or Selection. Fill,
        /// GetScreenSize and AddTileSet use them, so they must be filled before those are called.
        /// </summary>
        public Map(int ID = 0) : base(ID)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds A New Layer To The Map
        /// </summary>
        public void AddTopLayer(int layerID = 0)
        {
            // The new layer's level is the current Levels count, so levels run 0, 1, 2 in order of
            // creation and the name matches, e.g. the first layer is "Layer0". The short argument
            // is 0 for the first layer and -1 for every later one.
            Layer newLayer = new Layer(Levels, this, (short) (Levels == 0 ? 0 : -1), layerID);
            newLayer.Name = "Layer" + Levels;
            Layers.Add(newLayer);
            Levels++;

            var item = new ExtendedTreeNode(newLayer.Name, NodeType.Layer, newLayer);
            item.ImageIndex = 1;
            item.SelectedImageIndex = 1;
            item.ContextMenuStrip = new MainForm.Controls.MenuStrips.LayerMenuStrip();
            newLayer.Node = item;

            // The "Layers" group node is created only once, on first use; Node must already be set
            // or this line throws.
            if (!Node.Nodes.ContainsKey("Layers"))
                Node.Nodes.Add("Layers", "Layers");

            Node.Nodes["Layers"].Nodes.Add(item);

            // Only the first layer added becomes current automatically; later layers leave the
            // selection as it is.
            if (Levels == 1)
                CurrentLayer = newLayer;
        }

        /// <summary>
        /// Adds A New TileSet To The Map
        /// </summary>
        /// <param name="path">TileSet File Path</param>
        /// <param name="tileSetID">This will be the ID of the TileSet</param>
        public void AddTileSet(string path, int tileSetID = 0)
        {
            // The stream is disposed in the finally block, and the device reference from AddRef is
            // released there too, even when loading the image throws.
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);

            XNA.GraphicsDeviceService deviceService = XNA.GraphicsDeviceService.AddRef(System.IntPtr.Zero, 0, 0);

            Texture2D tileImage;
            try
            {
                tileImage = Texture2D.FromStream(deviceService.GraphicsDevice, fileStream);
            }
            finally
            {
                fileStream.Dispose();
                deviceService.Release(false);
            }

            // Integer division drops partial tiles: a 100x70 image with 32-pixel tiles gives a 3x2
            // grid.
            Point gridsize = new Point(tileImage.Width / TileSize, tileImage.Height / TileSize);

            // The index is the old Sets count and the name is the file name without extension,
            // e.g. "grass" from "tiles/grass.png". AddTileSetAction later finds the set by this
            // name.
            TileSet newTileSet = new TileSet(tileImage, gridsize, Sets, this,
                                             Path.GetFileNameWithoutExtension(path), tileSetID);
            Sets++;

            var item = new ExtendedTreeNode(newTileSet.Name, NodeType.TileSet, newTileSet);
            newTileSet.Node = item;

            if (!Node.Nodes.ContainsKey("TileSets"))
                Node.Nodes.Add("TileSets", "TileSets");
            Node.Nodes["TileSets"].Nodes.Add(item);

            // The check comes before the Add, so only the first tile set becomes current. When
            // this map is selected, that raises the primary tile set notice.
            if (TileSets.Count == 0)
                CurrentTileSet = newTileSet;

            TileSets.Add(newTileSet);
        }

        /// <summary>
        /// Checks every cell of every layer, so the cost is Levels × width × height, and returns at
        /// the first cell using the set's index.
        /// </summary>
        public bool IsTileSetUsed(TileSet tileSet)
        {
            // Relies on this[level] finding a layer for every level from 0 to Levels-1. Empty
            // cells are null and use no tile set.
            for (int level = 0; level < Levels; level++)
            {
                Layer layer = this[level];

                for (int x = 0; x < GridSize.X; x++)
                    for (int y = 0; y < GridSize.Y; y++)
                        if (layer[x, y] != null && layer[x, y].TileSetIndex == tileSet.Index)
                            return true;
            }

            return false;
        }

        public void AddDataGrid(System.Type dataType, string name)
        {
            // The grid takes the map's size. Unlike layers and object layers, a data grid is never
            // made current here.
            CustomDataGrid dataGrid = new CustomDataGrid(dataType, GridSize);
            dataGrid.Map = this;
            dataGrid.Name = name;
            DataGrids.Add(dataGrid);
            DataGridCount++;

            var item = new ExtendedTreeNode(dataGrid.Name, NodeType.DataGrid, dataGrid);
            dataGrid.Node = item;

            if (!Node.Nodes.ContainsKey("Data Grids"))
                Node.Nodes.Add("Data Grids", "Data Grids");

            Node.Nodes["Data Grids"].Nodes.Add(item);
        }

        public void AddObjectLayer()
        {
            // The object array is sized to the grid, and the name uses the count before the
            // increment, so the first one is "Object Layer 0".
            ObjectLayer objectLayer = new ObjectLayer();
            objectLayer.Map = this;
            objectLayer.Name = "Object Layer " + ObjectLayerCount;
            objectLayer.Data = new global::Map.ObjectData[GridSize.X, GridSize.Y];
            ObjectLayers.Add(objectLayer);
            ObjectLayerCount++;

            var item = new ExtendedTreeNode(objectLayer.Name, NodeType.ObjectLayer, objectLayer);
            objectLayer.Node = item;

            if (!Node.Nodes.ContainsKey("Object Layers"))
                Node.Nodes.Add("Object Layers", "Object Layers");

            Node.Nodes["Object Layers"].Nodes.Add(item);

            // Only the first object layer becomes current automatically.
            if (ObjectLayerCount == 1)
                CurrentObjectLayer = objectLayer;
        }

        /// <summary>
        /// Every tile set texture is disposed and the tree node removed before the base Delete.
        /// Deleting the selected map clears SelectedMap, which raises SelectedMapChanged with null.
        /// </summary>
        public override void Delete()
        {
            foreach (global::Map.TileSetStruct tileSet in TileSets)
                tileSet.TilesImage.Dispose();

            Node.Remove();

            if (SelectedMap == this)
                SelectedMap = null;

            base.Delete();
        }

        public Rectangle GetScreenSize(Rectangle tilesRectangle)
        {
            // Tile units are scaled by the zoomed size, with one extra pixel on width and height
            // so the right and bottom edges are included. Example: tiles (2,3,4,1) at zoom 32 give
            // (64,96,129,33).
            return new Rectangle(tilesRectangle.Location.X*ZoomedTileSize, tilesRectangle.Location.Y*ZoomedTileSize,
                                 tilesRectangle.Width*ZoomedTileSize + 1,
                                 tilesRectangle.Height*ZoomedTileSize + 1);
        }

        public Rectangle FillSelection()
        {
            // Both CurrentTileSet and Selection must be non-null. SelectedMapFullyInitialized
            // checks the tile set and the current layer but not Selection.
            return Fill(CurrentTileSet.Selection.Rectangle, Selection.Rectangle);
        }

        /// <summary>
        /// Fills The Selected Rectangle In The Current Layer
        /// </summary>
        private Rectangle Fill(Rectangle source, Rectangle destination)
        {
            TileSet tileSet = CurrentTileSet;
            Layer currentLayer = CurrentLayer;

            // The break leaves only the inner loop. A column past the right edge breaks at once
            // for every height and is skipped, while rows past the bottom end that column's pass.
            for (int width = 0; width < destination.Width; width++)
                for (int height = 0; height < destination.Height; height++)
                {
                    if (destination.Location.X + width >= GridSize.X)
                        break;

                    if (destination.Location.Y + height >= GridSize.Y)
                        break;

                    // Modulo binds tighter than addition, so the source pattern repeats. Example:
                    // a source 2 wide at x=5 and a destination 5 wide read source columns 5, 6, 5,
                    // 6, 5.
                    currentLayer[destination.Location.X + width,
                                 destination.Location.Y + height] =
                        tileSet.SelectionSource[source.Location.X + width%source.Width,
                                                source.Location.Y + height%source.Height];

                    var newTile = currentLayer[destination.Location.X + width,
                                               destination.Location.Y + height];

                    // An empty source cell places null and skips UpdateValue. Each placed tile
                    // gets the layer data and its own grid position.
                    if (newTile != null)
                        newTile.UpdateValue(currentLayer.data, new Point(destination.Location.X + width, destination.Location.Y + height), true);
                }

            // The returned rectangle is the filled area one tile larger on the top and left, clamped
            // to the grid, and marks the area around the fill.
            return new Rectangle(
                MathEx.Clamp(destination.Location.X - 1, 0, GridSize.X),
                MathEx.Clamp(destination.Location.Y - 1, 0, GridSize.Y),
                MathEx.Clamp(destination.Width + 1, 0, GridSize.X - destination.Location.X + 1),
                MathEx.Clamp(destination.Height + 1, 0, GridSize.Y - destination.Location.Y + 1));
        }

        public void ChangeZoom(int zoomDelta)
        {
            // With TileSize 32 the upper bound is 115.2, compared as a double, so 116 is cut to
            // 115 and the floor is 1. The event fires even when the bounds leave the value
            // unchanged.
            ZoomedTileSize += zoomDelta;

            if (ZoomedTileSize < 1)
                ZoomedTileSize = 1;

            if (ZoomedTileSize > 3.6*TileSize)
                ZoomedTileSize = (int) (3.6*TileSize);

            OnZoomedSizeChanged();
        }

        public static bool SelectedMapFullyInitialized()
        {
            // True only when a map is selected and it has both a current tile set and a current
            // layer, which Fill needs.
            return SelectedMap != null && (SelectedMap.CurrentTileSet != null && SelectedMap.CurrentLayer != null);
        }

        #endregion
    }
}
