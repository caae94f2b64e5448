/*
 * Builds the editor's window in code and sends its menu and toolbar commands to Map.SelectedMap,
 * the shared state that the commands read. Commands that add maps, tile sets or layers, and
 * pastes, go through ActionHandler.MainActionHandler so they can be undone. The constructor makes
 * the RedoUndoStrip that handler and subscribes to its redo/undo event, to the map panel's mode
 * changes, to the animation timer and to tile set changes, so that the view and the toolbar follow
 * them.
 */
using System;
using System.Windows.Forms;
using Map_Creator.MainForm.Controls;
using Map_Creator.MainForm.Controls.MenuStrips.GenericMenuItems;
using Map_Creator.MapInfo;
using Map_Creator.RedoUndo;
using Map_Creator.RedoUndo.Actions;

namespace Map_Creator.MainForm
{
    using Map = Map_Creator.MapInfo.Map;

    /// <summary>
    /// The main window: the map tree, the map panel, the tiles tabs, the toolbar and the undo/redo
    /// strip, which is the editor's action handler.
    /// </summary>
    public class MapEditor : Form
    {
        internal MapTreeView MapTreeView;
        internal TilesPanels TilesPanels;
        internal MapPanel MapPanel;
        internal RedoUndoStrip RedoUndoStrip;
        internal ToolStripButton SelectButton, PaintButton, GridButton;
        /// <summary>
        /// Each 250 ms tick advances the shared animation frame, which gives four steps a second
        /// while Play has started the timer and until Stop halts it.
        /// </summary>
        internal Timer AnimationTimer = new Timer { Interval = 250 };
        /// <summary>
        /// The grid from the last Copy, or null before any copy; it stays across map changes, so it
        /// can be pasted into another map's layer.
        /// </summary>
        private CopyGrid CopiedTiles;
        private Panel MapScrollPanel;

        public MapEditor()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the strip, and come before any
            // command adds an action.
            ActionHandler.MainActionHandler = RedoUndoStrip;
            RedoUndoStrip.OnRedoUndo += OnRedoUndo;
            MapPanel.DrawModeChanged += OnDrawModeChanged;
            AnimationTimer.Tick += OnAnimationTick;
            // A new tile set changes what every cell of the map and of the tiles tabs draws.
            TileSet.PrimaryTileSetChanged += map => { MapPanel.Invalidate(); InvalidateAll(TilesPanels); };
            // Called once by hand so that the checked buttons match the mode the panel starts in.
            OnDrawModeChanged(MapPanel.DrawMode);
        }

        #region Commands

        internal void NewMap(string name, int width, int height, int tileSize)
        {
            ActionHandler.MainActionHandler.AddActionAndExecute(
                new AddMapAction(new Microsoft.Xna.Framework.Point(width, height), tileSize, name, MapTreeView));
        }

        internal void OpenMap(string fileName)
        {
            // The selection is kept before Load so the catch block can put it back.
            Map map, selected = Map.SelectedMap;
            try
            {
                map = SaveLoad.Load(fileName);
            }
            catch (System.IO.InvalidDataException ex)
            {
                // Load selects its map when none is selected, before it has read the whole file.
                Map.SelectedMap = selected;
                MessageBox.Show(this, ex.Message, "Open");
                // Mono gives the map panel back the size of that map once the message box runs.
                if (selected == null)
                    MapPanel.Size = System.Drawing.Size.Empty;
                return;
            }
            // A map joins the tree and becomes selected only when the whole file has loaded.
            MapTreeView.Nodes.Add(map.Node);
            Map.SelectedMap = map;
        }

        internal void AddTileSet(string fileName)
        {
            try
            {
                ActionHandler.MainActionHandler.AddActionAndExecute(new AddTileSetAction(Map.SelectedMap, fileName));
            }
            catch (ArgumentException ex)
            {
                // The file is not an image that the texture loader can read.
                MessageBox.Show(this, ex.Message, "Add Tile Set");
            }
        }

        private void OnNewMap(object sender, EventArgs e)
        {
            // The boxes hold decimals within the window's limits; the casts drop nothing, since
            // NumericUpDown keeps its default of no decimal places.
            using (var window = new NewMapWindow())
                if (window.ShowDialog(this) == DialogResult.OK)
                    NewMap(window.NameBox.Text, (int)window.WidthBox.Value, (int)window.HeightBox.Value, (int)window.TileSizeBox.Value);
        }

        private void OnOpen(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "Map|*.map|All files|*.*" })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    OpenMap(dialog.FileName);
        }

        private void OnSave(object sender, EventArgs e)
        {
            if (Map.SelectedMap == null) return;
            // The dialog offers the map's name as the file name.
            using (var dialog = new SaveFileDialog { Filter = "Map|*.map", FileName = Map.SelectedMap.Name })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    SaveLoad.Save(Map.SelectedMap, dialog.FileName);
        }

        private void OnAddLayer(object sender, EventArgs e)
        {
            if (Map.SelectedMap == null) return;
            ActionHandler.MainActionHandler.AddActionAndExecute(new AddLayerAction(Map.SelectedMap));
        }

        private void OnAddTileSet(object sender, EventArgs e)
        {
            if (Map.SelectedMap == null) return;
            using (var dialog = new OpenFileDialog { Filter = "Images|*.png;*.bmp;*.jpg;*.gif|All files|*.*" })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    AddTileSet(dialog.FileName);
        }

        private void OnAddObjectLayer(object sender, EventArgs e)
        {
            if (Map.SelectedMap == null) return;
            Map.SelectedMap.AddObjectLayer();
        }

        /// <summary>
        /// Builds one handler per menu entry, closing over dataType and toTileSet, so four entries
        /// share this code; a new grid is named after the current count, so with two grids it is
        /// "Data Grid 2".
        /// </summary>
        private EventHandler OnAddDataGrid(Type dataType, bool toTileSet)
        {
            return (sender, e) =>
            {
                Map map = Map.SelectedMap;
                // A grid for the tile set needs a current tile set as well as a map.
                if (map == null || (toTileSet && map.CurrentTileSet == null)) return;
                if (toTileSet)
                    map.CurrentTileSet.AddDataGrid(dataType, "Data Grid " + map.CurrentTileSet.DataGridCount);
                else
                    map.AddDataGrid(dataType, "Data Grid " + map.DataGridCount);
            };
        }

        #endregion

        #region Toolbar

        /// <summary>
        /// Keeps the two mode buttons like radio buttons: only the one matching the mode is
        /// checked.
        /// </summary>
        private void OnDrawModeChanged(DrawMode mode)
        {
            SelectButton.Checked = mode == DrawMode.Select;
            PaintButton.Checked = mode == DrawMode.Paint;
        }

        private void OnGrid(object sender, EventArgs e)
        {
            MapPanel.IsDrawGrid = !MapPanel.IsDrawGrid;
            GridButton.Checked = MapPanel.IsDrawGrid;
            MapPanel.Invalidate();
        }

        private void OnFill(object sender, EventArgs e)
        {
            if (!Map.SelectedMapFullyInitialized()) return;
            Map.SelectedMap.FillSelection();
            MapPanel.Invalidate();
        }

        private void OnCopy(object sender, EventArgs e)
        {
            Map map = Map.SelectedMap;
            if (map == null || map.CurrentLayer == null) return;
            // The copy is taken from the current layer's data inside the selection rectangle.
            CopiedTiles = CopyGrid.Copy(map.CurrentLayer.data, map.Selection.Rectangle);
        }

        private void OnPaste(object sender, EventArgs e)
        {
            Map map = Map.SelectedMap;
            if (CopiedTiles == null || map == null || map.CurrentLayer == null) return;
            // The paste is recorded as an action, so undo restores the tiles it covered.
            ActionHandler.MainActionHandler.AddActionAndExecute(
                new TilePaintAction(CopiedTiles, map.CurrentLayer, map.Selection.Rectangle));
            MapPanel.Invalidate();
        }

        private void OnAnimationTick(object sender, EventArgs e)
        {
            // Every animated tile picks its frame from this one shared counter.
            AnimatedTile.GlobalFrame++;
            MapPanel.Invalidate();
        }

        /// <summary>
        /// An undo or redo may change any cell, so the map and every tiles tab are repainted.
        /// </summary>
        private void OnRedoUndo(IRedoUndo sender, IAction action)
        {
            MapPanel.Invalidate();
            InvalidateAll(TilesPanels);
        }

        /// <summary>
        /// Recurses because Control.Invalidate() without its bool argument repaints only the
        /// control itself and not its children.
        /// </summary>
        private static void InvalidateAll(Control control)
        {
            control.Invalidate();
            foreach (Control child in control.Controls)
                InvalidateAll(child);
        }

        #endregion

        /// <summary>
        /// Controls added later are docked first, so the menu, toolbar and undo strip stack at the
        /// top, the tree and tiles tabs take the sides, and the scroll panel, added first, fills
        /// what is left.
        /// </summary>
        private void InitializeComponent()
        {
            MapTreeView = new MapTreeView { Dock = DockStyle.Left, Width = 180, HideSelection = false };
            TilesPanels = new TilesPanels { Dock = DockStyle.Right, AutoSize = false };
            MapPanel = new MapPanel { Location = new System.Drawing.Point(0, 0), Size = System.Drawing.Size.Empty };
            MapScrollPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BorderStyle = BorderStyle.Fixed3D };
            MapScrollPanel.Controls.Add(MapPanel);
            RedoUndoStrip = new RedoUndoStrip { Dock = DockStyle.Top };
            // The button images are blank placeholders, so the names are shown too.
            foreach (ToolStripItem item in RedoUndoStrip.Items)
                item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

            var fileMenu = new ToolStripMenuItem("File");
            fileMenu.DropDownItems.Add("New Map...", null, OnNewMap);
            fileMenu.DropDownItems.Add("Open...", null, OnOpen);
            fileMenu.DropDownItems.Add("Save...", null, OnSave);
            var mapMenu = new ToolStripMenuItem("Map");
            mapMenu.DropDownItems.Add("Add Layer", null, OnAddLayer);
            mapMenu.DropDownItems.Add("Add Tile Set...", null, OnAddTileSet);
            mapMenu.DropDownItems.Add("Add Int Data Grid To Map", null, OnAddDataGrid(typeof(int), false));
            mapMenu.DropDownItems.Add("Add Bool Data Grid To Map", null, OnAddDataGrid(typeof(bool), false));
            mapMenu.DropDownItems.Add("Add Int Data Grid To Tile Set", null, OnAddDataGrid(typeof(int), true));
            mapMenu.DropDownItems.Add("Add Bool Data Grid To Tile Set", null, OnAddDataGrid(typeof(bool), true));
            mapMenu.DropDownItems.Add("Add Object Layer", null, OnAddObjectLayer);
            var editMenu = new ToolStripMenuItem("Edit");
            editMenu.DropDownItems.Add(new RenameMenuItem());
            editMenu.DropDownItems.Add(new RemoveMenuItem());
            var menu = new MenuStrip();
            menu.Items.AddRange(new ToolStripItem[] { fileMenu, mapMenu, editMenu });

            var toolBar = new ToolStrip();
            SelectButton = ToolButton(toolBar, "Select", Properties.Resources.Select, (s, e) => MapPanel.DrawMode = DrawMode.Select);
            PaintButton = ToolButton(toolBar, "Paint", Properties.Resources.Paint, (s, e) => MapPanel.DrawMode = DrawMode.Paint);
            GridButton = ToolButton(toolBar, "Grid", Properties.Resources.Grid, OnGrid);
            ToolButton(toolBar, "Fill", Properties.Resources.Fill, OnFill);
            ToolButton(toolBar, "Copy", Properties.Resources.Copy, OnCopy);
            ToolButton(toolBar, "Paste", Properties.Resources.Paste, OnPaste);
            ToolButton(toolBar, "Play", Properties.Resources.Play, (s, e) => AnimationTimer.Start());
            ToolButton(toolBar, "Stop", Properties.Resources.Stop, (s, e) => AnimationTimer.Stop());

            Controls.Add(MapScrollPanel);
            Controls.Add(TilesPanels);
            Controls.Add(MapTreeView);
            Controls.Add(RedoUndoStrip);
            Controls.Add(toolBar);
            Controls.Add(menu);
            MainMenuStrip = menu;
            ClientSize = new System.Drawing.Size(1000, 700);
            Text = "Map Creator";
        }

        /// <summary>
        /// Returns the button so that Select, Paint and Grid can be kept to set their Checked
        /// state.
        /// </summary>
        private static ToolStripButton ToolButton(ToolStrip toolBar, string text, System.Drawing.Image image, EventHandler onClick)
        {
            var button = new ToolStripButton(text, image, onClick) { DisplayStyle = ToolStripItemDisplayStyle.ImageAndText };
            toolBar.Items.Add(button);
            return button;
        }
    }
}
