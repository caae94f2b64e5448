/*
 * A tree view that mirrors the map selection by drawing the node of each current layer, tileset,
 * data grid and object layer in bold. Initialize subscribes handlers to static events on Map and
 * TileSet, and each handler gets the map whose selection changed. A handler resets every node of
 * one kind to the normal font, then bolds the current one. Clicks and double clicks on
 * ExtendedTreeNode items push the chosen object back into the model as the selected map and its
 * current item.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Map_Creator.MapInfo;

namespace Map_Creator.MainForm.Controls
{
    using Map = Map_Creator.MapInfo.Map;

    public class MapTreeView : TreeView
    {
        /// <summary>
        /// A bold copy of the control's font, made once in Initialize. It does not follow later
        /// font changes, and Dispose releases it.
        /// </summary>
        Font BoldFont;
        /// <summary>
        /// Static, so it refers to the most recently constructed tree; Initialize overwrites it on
        /// every construction.
        /// </summary>
        public static MapTreeView Instance;
        System.ComponentModel.IContainer components;

        public MapTreeView() 
        {
            InitializeComponent();
            Initialize();
        }

        private void Initialize()
        {
            // Set before the event subscriptions, so code reached through those events sees this
            // instance.
            Instance = this;
            BoldFont = new Font(Font.FontFamily, Font.SizeInPoints, FontStyle.Bold);
            Map.SelectedLayerChanged += Map_SelectedLayerChanged;
            Map.SelectedDataGridChanged += Map_SelectedDataGridChanged;
            Map.SelectedObjectLayerChanged += Map_SelectedObjectLayerChanged;

            TileSet.PrimaryTileSetChanged += TileSet_PrimaryTileSetChanged;
            TileSet.SelectedDataGridChanged += TileSet_SelectedDataGridChanged;
        }

        /// <summary>
        /// At most one object layer is bold after this runs; with no current object layer, none is.
        /// BeginUpdate and EndUpdate batch the font changes into one redraw.
        /// </summary>
        void Map_SelectedObjectLayerChanged(Map map)
        {
            this.BeginUpdate();
            foreach (ObjectLayer ol in map.ObjectLayers)
            {
                ol.Node.NodeFont = Font;
            }

            if (map.CurrentObjectLayer != null)
                map.CurrentObjectLayer.Node.NodeFont = BoldFont;
            this.EndUpdate();
        }
        /// <summary>
        /// Walks the data grids of map.CurrentTileSet, so unlike the primary tileset handler it
        /// needs CurrentTileSet to be non-null.
        /// </summary>
        void TileSet_SelectedDataGridChanged(Map map)
        {
            this.BeginUpdate();
            foreach (CustomDataGrid cdg in map.CurrentTileSet.DataGrids)
            {
                cdg.Node.NodeFont = Font;
            }
            if (map.CurrentTileSet.CurrentDataGrid != null)
                map.CurrentTileSet.CurrentDataGrid.Node.NodeFont = BoldFont;
            this.EndUpdate();
        }
        void TileSet_PrimaryTileSetChanged(Map map)
        {
            // The null check comes before BeginUpdate, so an early return never leaves the tree in
            // update mode.
            if (map == null)
                return;
            this.BeginUpdate();
            foreach (TileSet ts in map.TileSets)
            {
                ts.Node.NodeFont = Font;
            }
            if (map.CurrentTileSet != null)
                map.CurrentTileSet.Node.NodeFont = BoldFont;
            this.EndUpdate();
        }

        void Map_SelectedDataGridChanged(Map map)
        {
            this.BeginUpdate();
            foreach (CustomDataGrid cdg in map.DataGrids)
            {
                cdg.Node.NodeFont = Font;
            }
            if (map.CurrentDataGrid != null)
                map.CurrentDataGrid.Node.NodeFont = BoldFont;
            this.EndUpdate();
        }

        void Map_SelectedLayerChanged(Map map)
        {
            this.BeginUpdate();
            foreach (Layer layer in map.Layers)
            {
                layer.Node.NodeFont = Font;
            }
            if (map.CurrentLayer != null)
                map.CurrentLayer.Node.NodeFont = BoldFont;
            this.EndUpdate();
        }

        /// <summary>
        /// Registers with the designer container first, then builds the control the same way as the
        /// parameterless constructor.
        /// </summary>
        public MapTreeView(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            Initialize();
        }

        void OnNodeClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Selects the clicked node explicitly, including for a right click.
            e.Node.TreeView.SelectedNode = e.Node;
            ExtendedTreeNode Node = e.Node as ExtendedTreeNode;
            if (Node == null) return;
            // Only Map nodes react to a single click; the other node types change the selection on
            // a double click.
            switch (Node.Type)
            {
                case NodeType.Map:
                    Map.SelectedMap = Node.Obj as Map;
                    break;
            }
        }

        void OnNodeDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            ExtendedTreeNode Node = e.Node as ExtendedTreeNode;
            if (Node == null) return;
            // Node.Type decides which cast is made, so a node's Obj must hold the object of its
            // type.
            switch (Node.Type)
            {
                case NodeType.Layer:
                    Layer thisLayer = Node.Obj as Layer;
                    Map map = thisLayer.AssociatedMap;

                    // change the selected map and the selected layer on that map
                    Map.SelectedMap = map;
                    // The map is selected before its current layer is set, and the other cases
                    // follow the same order.
                    map.CurrentLayer = thisLayer;
                    break;

                case NodeType.TileSet:
                    TileSet tileset = Node.Obj as TileSet;
                    Map tileSetMap = tileset.AssociatedMap;

                    // change the selected map and the selected tileset on that map
                    Map.SelectedMap = tileSetMap;
                    tileSetMap.CurrentTileSet = tileset;
                    break;

                case NodeType.DataGrid:
                    // change the selected map and the selected datagrid on that map
                    CustomDataGrid dataGrid = Node.Obj as CustomDataGrid;
                    Map dataGridMap = dataGrid.AssociatedMap;

                    Map.SelectedMap = dataGridMap;

                    // if it's map level, make it the map's CurrentDataGrid
                    if (dataGrid.AssociatedTileSet == null)
                        dataGridMap.CurrentDataGrid = dataGrid;
                    else
                    {
                        // if it's tileset level, make it the tileset's CurrentDataGrid
                        dataGridMap.CurrentTileSet = dataGrid.AssociatedTileSet;
                        // The grid's tileset becomes current first, so this line sets the current
                        // grid on that tileset and not on a previously current one.
                        dataGridMap.CurrentTileSet.CurrentDataGrid = dataGrid;
                    }
                    break;

                case NodeType.ObjectLayer:
                    ObjectLayer ol = Node.Obj as ObjectLayer;
                    Map objectLayerMap = ol.AssociatedMap;

                    Map.SelectedMap = objectLayerMap;
                    objectLayerMap.CurrentObjectLayer = ol;
                    break;
            }
        }

        /// <summary>
        /// Lets the shortcut keys of a node's context menu work while the tree has focus; every
        /// item whose shortcut equals the pressed key and modifiers is clicked.
        /// </summary>
        void OnKeyDown(object sender, KeyEventArgs e)
        {
            TreeNode node = (sender as TreeView).SelectedNode;
            if (node == null) return;
            if (node.ContextMenuStrip == null) return;

            // KeyData includes the modifiers, so Ctrl+R matches only an item whose ShortcutKeys is
            // exactly Ctrl and R.
            Keys key = e.KeyData;
            foreach (ToolStripMenuItem menuitem in node.ContextMenuStrip.Items)
            {
                if (menuitem.ShortcutKeys == key)
                {
                    menuitem.PerformClick();
                }
            }
        }

        /// <summary>
        /// Mono opens a node's context menu before NodeMouseClick, so the node under a right click
        /// is selected first, as Windows has it when the menu opens.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only a right click on a node changes the selection; a click on empty space keeps the
            // current one.
            if (e.Button == MouseButtons.Right && GetNodeAt(e.Location) != null)
                SelectedNode = GetNodeAt(e.Location);
            // The base call runs after the selection changes, so MouseDown subscribers see the
            // node under the pointer.
            base.OnMouseDown(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // BoldFont is owned by this control and released only on an explicit dispose.
            if (disposing)
                BoldFont.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the click, double click and key handlers that carry tree input to the map model.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MapTreeView
            // 
            this.LineColor = System.Drawing.Color.Black;
            this.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.OnNodeClick);
            this.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.OnNodeDoubleClick);
            this.KeyDown += new KeyEventHandler(this.OnKeyDown);
            this.ResumeLayout(false);
        }

    }
}
