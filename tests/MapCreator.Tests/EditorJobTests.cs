/*
 * xUnit tests, each of which opens an Editor (usually with one map, one layer and the 4x2 tile
 * set), works it through menus, tools, tree nodes and mouse handlers, then checks the map model,
 * the tree and the panels. Dialogs that an action opens are answered by WhenShown callbacks
 * registered just before that action. Many steps are then undone and redone through the main undo
 * strip. Tile numbers count row by row in the 4-wide set, so tile (x, y) has value y * 4 + x. The
 * tests rely on static state such as the selected map and the animation frame.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Map_Creator;
using Map_Creator.AnimatedTileEditor;
using Map_Creator.AutoTileEditor;
using Map_Creator.MainForm;
using Map_Creator.MainForm.Controls;
using Map_Creator.MainForm.Controls.MenuStrips;
using Map_Creator.MapInfo;
using Map_Creator.RedoUndo;
using Microsoft.Xna.Framework;
using Xunit;

namespace MapCreator.Tests
{
    using Map = Map_Creator.MapInfo.Map;
    using DrawMode = Map_Creator.MainForm.DrawMode;

    /// <summary>
    /// One test a job of the editor, through its main window.
    /// </summary>
    public class EditorJobTests
    {
        [Fact]
        public void StartShowsTreeMapPanelTabsToolbarAndUndoStrip()
        {
            var editor = new Editor();
            // Constructing the window registers its undo strip and tree as the static instances
            // used elsewhere.
            Assert.Same(editor.Window.RedoUndoStrip, ActionHandler.MainActionHandler);
            Assert.Same(editor.Window.MapTreeView, MapTreeView.Instance);
            Assert.IsType<Panel>(editor.Window.MapPanel.Parent);
            var tabs = (TabControl)Editor.Field(editor.Window.TilesPanels, "TabControl");
            // The tab names double as the keys SelectTab looks up.
            Assert.Equal(new[] { "Tiles", "AnimatedTiles", "AutoTiles" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
            editor.Tool("Paint");
            // Choosing Paint checks its button and unchecks Select.
            Assert.True(editor.Window.PaintButton.Checked);
            Assert.False(editor.Window.SelectButton.Checked);
        }

        [Fact]
        public void NewMapIsAddedToTheTreeAndUndone()
        {
            var editor = new Editor();
            editor.Window.NewMap("World", 12, 9, 24);
            Map map = editor.Map;
            Assert.Equal("World", map.Name);
            Assert.Equal(new Point(12, 9), map.GridSize);
            Assert.Equal(24, map.TileSize);
            Assert.IsType<MapMenuStrip>(map.Node.ContextMenuStrip);
            Assert.Contains(map.Node, editor.Window.MapTreeView.Nodes.Cast<TreeNode>());

            // Undoing the new map clears the selection and the tree. Redo brings back a map with
            // the same ID.
            editor.Undo();
            Assert.Null(Map.SelectedMap);
            Assert.Empty(editor.Window.MapTreeView.Nodes);
            editor.Redo();
            Assert.Equal(map.ID, editor.Map.ID);
            Assert.Single(editor.Window.MapTreeView.Nodes);
        }

        [Fact]
        public void AddLayerAndUndo()
        {
            var editor = new Editor();
            editor.Window.NewMap("Layers", 4, 4, 16);
            editor.Command("Add Layer");
            editor.Command("Add Layer");
            Assert.Equal(2, editor.Map.Levels);
            // Names count from zero, so the second layer is Layer1. Adding layers does not change
            // the current layer.
            Assert.Equal("Layer1", editor.Map[1].Name);
            Assert.IsType<LayerMenuStrip>(editor.Map[1].Node.ContextMenuStrip);
            Assert.Same(editor.Map[0], editor.Map.CurrentLayer);

            editor.Undo();
            Assert.Equal(1, editor.Map.Levels);
            // The indexer returns null for a level that no longer exists, rather than throwing.
            Assert.Null(editor.Map[1]);
        }

        [Fact]
        public void AddTileSetFromImageShowsItOnTheTilesTab()
        {
            var editor = Editor.WithMap();
            TileSet set = editor.Map.CurrentTileSet;
            Assert.Equal("tiles", set.Name);
            // A 64x32 image cut into 16 pixel tiles gives 4 columns and 2 rows.
            Assert.Equal(new Point(4, 2), set.TilesSize);
            var pixels = new Color[64 * 32];
            set.TilesImage.GetData(pixels);
            // Pixel 40 lies in row 0 at x = 40, inside tile 40 / 16 = 2, which TileSetImage fills
            // with blue.
            Assert.Equal(System.Drawing.Color.Blue.ToArgb(), System.Drawing.Color.FromArgb(pixels[40].A, pixels[40].R, pixels[40].G, pixels[40].B).ToArgb());
            Assert.Equal(new System.Drawing.Size(64, 32), editor.Panel<TilesPanel>("TilesPanel").Size);

            // A file that is not an image is refused with a message, and nothing is added.
            string notAnImage = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid() + ".png");
            File.WriteAllText(notAnImage, "not an image");
            // Registered first, because the refusal message is modal and blocks AddTileSet until
            // it is closed.
            Editor.WhenShown<Form>(box => box.DialogResult = DialogResult.OK);
            editor.Window.AddTileSet(notAnImage);
            Assert.Equal(1, editor.Map.Sets);

            // The tile set is used by the first layer: the question is answered yes.
            Editor.WhenShown<Form>(question => question.DialogResult = DialogResult.Yes);
            // Undoing the tile set asks a question, because layer cells hold its tiles. Afterwards
            // those cells are null.
            editor.Undo();
            Assert.Equal(0, editor.Map.Sets);
            Assert.Null(editor.Map.CurrentLayer[0, 0]);
            Assert.Null(editor.Map.CurrentTileSet);
        }

        [Fact]
        public void SelectTilesOnTheTilesTab()
        {
            var editor = Editor.WithMap();
            // Dragging from tile (1, 0) to tile (2, 1) selects both ends inclusively: 2 wide and 2
            // high.
            Editor.Drag(editor.Panel<TilesPanel>("TilesPanel"), 16, 1, 0, 2, 1);
            Assert.Equal(new Rectangle(1, 0, 2, 2), editor.Map.CurrentTileSet.Selection.Rectangle);
            Assert.Same(editor.Map.CurrentTileSet.Tiles, editor.Map.CurrentTileSet.SelectionSource);
        }

        [Fact]
        public void PaintAStrokeThenUndoAndRedo()
        {
            var editor = Editor.WithMap();
            // Dragging onto the same tile selects that tile alone, tile 2.
            Editor.Drag(editor.Panel<TilesPanel>("TilesPanel"), 16, 2, 0, 2, 0);
            editor.Tool("Paint");
            editor.DragOnMap(1, 1, 4, 1);
            Layer layer = editor.Map.CurrentLayer;
            // Only the cells from x = 1 to x = 4 in row 1 are painted. Cells 0 and 5 keep tile 0.
            Assert.Equal(new short[] { 0, 2, 2, 2, 2, 0 }, Enumerable.Range(0, 6).Select(x => layer[x, 1].Value));
            Assert.Equal(0, layer[2, 2].Value);

            editor.Undo();
            // One undo takes back the whole stroke.
            Assert.All(Enumerable.Range(0, 6), x => Assert.Equal(0, layer[x, 1].Value));
            editor.Redo();
            Assert.Equal(2, layer[4, 1].Value);
        }

        [Fact]
        public void SelectAnAreaOfTheMapAndFillIt()
        {
            var editor = Editor.WithMap();
            // Selects tiles (0, 1) and (1, 1), whose values are 4 and 5.
            Editor.Drag(editor.Panel<TilesPanel>("TilesPanel"), 16, 0, 1, 1, 1);
            editor.Tool("Select");
            editor.DragOnMap(2, 3, 4, 4);
            // Corners (2, 3) and (4, 4) span 3 columns and 2 rows.
            Assert.Equal(new Rectangle(2, 3, 3, 2), editor.Map.Selection.Rectangle);

            editor.Tool("Fill");
            Layer layer = editor.Map.CurrentLayer;
            // Fill repeats the 2-wide pattern across the selection: x = 2 gets 4, x = 3 gets 5, x
            // = 4 gets 4 again, and the second row matches.
            Assert.Equal(new short[] { 4, 5, 4 }, new[] { layer[2, 3].Value, layer[3, 4].Value, layer[4, 3].Value });
            Assert.Equal(0, layer[5, 3].Value);
        }

        [Fact]
        public void CopyAnAreaAndPasteItIntoTheSelectionThenUndo()
        {
            var editor = Editor.WithMap();
            Layer layer = editor.Map.CurrentLayer;
            // Cells are set directly through the indexer, so these changes are not on the undo
            // strip.
            layer[0, 0] = editor.Map.CurrentTileSet.Tiles[1, 0];
            layer[1, 0] = editor.Map.CurrentTileSet.Tiles[2, 0];
            editor.Tool("Select");
            editor.DragOnMap(0, 0, 1, 0);
            editor.Tool("Copy");
            editor.DragOnMap(3, 5, 7, 5);
            editor.Tool("Paste");
            // The copied pair 1, 2 repeats over the five selected cells and is cut off after the
            // first tile of the third repeat.
            Assert.Equal(new short[] { 1, 2, 1, 2, 1 }, Enumerable.Range(3, 5).Select(x => layer[x, 5].Value));

            editor.Undo();
            // Undo restores tile 0, which filled the layer before the paste.
            Assert.All(Enumerable.Range(3, 5), x => Assert.Equal(0, layer[x, 5].Value));
        }

        [Fact]
        public void GridTogglesAndWheelZoomsWithMiddleClickBackToOneToOne()
        {
            var editor = Editor.WithMap();
            editor.Tool("Grid");
            Assert.True(editor.Window.MapPanel.IsDrawGrid);
            editor.Tool("Grid");
            Assert.False(editor.Window.MapPanel.IsDrawGrid);

            // The wheel reaches the focused control, the map panel's parent.
            Editor.Mouse(editor.Window.MapPanel.Parent, "OnMouseWheel", MouseButtons.None, 5, 5, 120);
            Editor.Mouse(editor.Window.MapPanel.Parent, "OnMouseWheel", MouseButtons.None, 5, 5, 240);
            // After the two wheel steps a tile is 19 pixels, so the 10x8 map panel is 190 by 152.
            Assert.Equal(19, editor.Map.ZoomedTileSize);
            Assert.Equal(new System.Drawing.Size(190, 152), editor.Window.MapPanel.Size);
            Editor.Mouse(editor.Window.MapPanel, "OnMouseDown", MouseButtons.Middle, 5, 5);
            // A middle-button press resets the zoom to the map's own 16 pixel tiles.
            Assert.Equal(16, editor.Map.ZoomedTileSize);
        }

        [Fact]
        public void DefineAnAutoTilePaintItJoinedToItsNeighboursAndUndo()
        {
            var editor = Editor.WithMap();
            TileSet set = editor.Map.CurrentTileSet;
            // Registered first, because the double-click below opens this editor as a modal
            // dialog.
            Editor.WhenShown<AutoTile5Editor>(window =>
            {
                var tileSetControl = (TileSetControl)Editor.Field(window, "TileSetControl");
                var designer = (AutoTiles5AutoDesigner)Editor.Field(window, "AutoTileDesigner");
                foreach (int slot in new[] { 0, 1, 3, 4, 5 })
                {
                    // Tile number slot is picked in the 4-wide tile set, then placed in the
                    // designer's field of the same number, whose fields are 32 pixels in rows of
                    // 3. Slot 4, for example, goes from pixel (2, 18) to (34, 34).
                    Editor.Mouse(tileSetControl, "OnMouseDown", MouseButtons.Left, slot % 4 * 16 + 2, slot / 4 * 16 + 2);
                    Editor.Mouse(designer, "OnMouseClick", MouseButtons.Left, slot % 3 * 32 + 2, slot / 3 * 32 + 2);
                }
                ((Button)Editor.Field(window, "SaveButton")).PerformClick();
            });
            var autoTilesPanel = editor.Panel<AutoTilesPanel>("AutoTilesPanel");
            editor.SelectTab("AutoTiles");
            // Double-clicking the first cell of the auto tile panel edits defined auto tile (0,
            // 0).
            Editor.Mouse(autoTilesPanel, "OnMouseDoubleClick", MouseButtons.Left, 2, 2);
            var defined = (AutoTile5)set.DefinedAutoTiles[0, 0];
            // Each slot holds the tile of the same number, as placed in the loop above.
            Assert.Equal(new short[] { 0, 1, 3, 4, 5 }, new[] { 0, 1, 3, 4, 5 }.Select(i => defined.AutoData[i].Value));

            Editor.Drag(autoTilesPanel, 16, 0, 0, 0, 0);
            editor.Tool("Paint");
            // Paints three cells in a row, so the middle one has a neighbour on each side.
            editor.DragOnMap(2, 2, 4, 2);
            Layer layer = editor.Map.CurrentLayer;
            var middle = (AutoTile5)layer[3, 2];
            Assert.Equal(global::Map.AutoTile5Corners.Left | global::Map.AutoTile5Corners.Right, middle.Corners);
            // Quarters with left and right neighbours: row 0 field 2, row 1 field 1, row 2 field 1, row 3 field 2.
            Assert.Equal(new[] { 1, 0, 4, 3 }, middle.CornerValues);
            // The left end has only a neighbour on its right.
            Assert.Equal(global::Map.AutoTile5Corners.Right, ((AutoTile5)layer[2, 2]).Corners);

            // The first undo takes back the painting, and the second takes back the definition.
            // Both are steps on the main undo strip.
            editor.Undo();
            Assert.IsType<Tile>(layer[3, 2]);
            editor.Undo();
            Assert.Null(set.DefinedAutoTiles[0, 0]);
        }

        [Fact]
        public void DefineAnAnimatedTilePaintItAndPlay()
        {
            var editor = Editor.WithMap();
            TileSet set = editor.Map.CurrentTileSet;
            bool repainted = false;
            // Frames are added by selecting tiles 5, 6 and 7 and double-clicking each. The
            // window's own undo and redo then remove and restore the last step, and they must
            // repaint the animation strip.
            Editor.WhenShown<AnimatedTileEditorForm>(window =>
            {
                var tileSetControl = (TileSetControl)Editor.Field(window, "TileSetControl");
                foreach (int tile in new[] { 5, 6, 7 })
                {
                    Editor.Mouse(tileSetControl, "OnMouseDown", MouseButtons.Left, tile % 4 * 16 + 2, tile / 4 * 16 + 2);
                    Editor.Mouse(tileSetControl, "OnMouseDoubleClick", MouseButtons.Left, tile % 4 * 16 + 2, tile / 4 * 16 + 2);
                }
                var strip = (Control)Editor.Field(window, "AnimationStrip");
                var undoStrip = (RedoUndoStrip)Editor.Field(window, "redoUndoStrip1");
                strip.Invalidated += (sender, e) => repainted = true;
                ((ToolStripSplitButton)undoStrip.Items[0]).PerformButtonClick();
                ((ToolStripSplitButton)undoStrip.Items[1]).PerformButtonClick();
                ((Button)Editor.Field(window, "SaveButton")).PerformClick();
            });
            var animatedTilesPanel = editor.Panel<AnimatedTilesPanel>("AnimatedTilesPanel");
            editor.SelectTab("AnimatedTiles");
            // x = 18 falls in the second 16 pixel cell, so this edits animated tile (1, 0).
            Editor.Mouse(animatedTilesPanel, "OnMouseDoubleClick", MouseButtons.Left, 18, 2);
            Assert.True(repainted);
            var defined = (AnimatedTile)set.DefinedAnimatedTiles[1, 0];
            // After undo and redo in the window, the three frames are still intact.
            Assert.Equal(new short[] { 5, 6, 7 }, defined.Frames.Select(f => f.Value));

            Editor.Drag(animatedTilesPanel, 16, 1, 0, 1, 0);
            editor.Tool("Paint");
            editor.DragOnMap(6, 6, 6, 6);
            Assert.IsType<AnimatedTile>(editor.Map.CurrentLayer[6, 6]);
            editor.Tool("Play");
            Assert.True(editor.Window.AnimationTimer.Enabled);
            // Starting from frame 0, one tick shows the second frame, tile 6.
            AnimatedTile.GlobalFrame = 0;
            Editor.Call(editor.Window, "OnAnimationTick", null, System.EventArgs.Empty);
            Assert.Equal(6, editor.Map.CurrentLayer[6, 6].Value);
            editor.Tool("Stop");
            Assert.False(editor.Window.AnimationTimer.Enabled);
        }

        [Fact]
        public void DataGridsOfMapAndTileSetStepTheirValuesUnderTheMouse()
        {
            var editor = Editor.WithMap();
            editor.Command("Add Int Data Grid To Map");
            CustomDataGrid grid = (CustomDataGrid)editor.Map.DataGrids[0];
            Assert.Equal("Data Grid 0", grid.Name);
            // Double-clicking the grid's node makes it current and switches the map panel to data
            // mode.
            editor.DoubleClickNode(grid.Node);
            Assert.Same(grid, editor.Map.CurrentDataGrid);
            Assert.Equal(DrawMode.Data, editor.Window.MapPanel.DrawMode);
            editor.DragOnMap(1, 1, 3, 1);
            // Only cells the mouse events land on step up by one. Cell 2 between them stays 0, and
            // cell 3 steps once although two events land there.
            Assert.Equal(new object[] { 0, 1, 0, 1 }, new[] { grid[0, 1], grid[1, 1], grid[2, 1], grid[3, 1] });
            editor.DragOnMap(1, 1, 1, 1);
            // A second press on (1, 1) steps it from 1 to 2.
            Assert.Equal(2, grid[1, 1]);

            editor.Command("Add Bool Data Grid To Tile Set");
            TileSet set = editor.Map.CurrentTileSet;
            var setGrid = (CustomDataGrid)set.DataGrids[0];
            Assert.Equal("Data Grid 0", setGrid.Name);
            editor.DoubleClickNode(setGrid.Node);
            Editor.Drag(editor.Panel<TilesPanel>("TilesPanel"), 16, 3, 1, 3, 1);
            // With the tile set grid current, clicking tile (3, 1) in the tiles panel sets it to
            // true and leaves its neighbour false.
            Assert.Equal(true, setGrid[3, 1]);
            Assert.Equal(false, setGrid[2, 1]);
        }

        [Fact]
        public void ObjectLayerCellIsSelectedThenEdited()
        {
            var editor = Editor.WithMap();
            editor.Command("Add Object Layer");
            var objectLayer = (ObjectLayer)editor.Map.ObjectLayers[0];
            Assert.Equal("Object Layer 0", objectLayer.Name);
            editor.DoubleClickNode(objectLayer.Node);
            Assert.Equal(DrawMode.Object, editor.Window.MapPanel.DrawMode);
            // Answers the object editor that the second press below opens, adding key door with
            // value north.
            Editor.WhenShown<ObjectEditor>(window =>
            {
                var grid = (DataGridView)Editor.Field(window, "Grid");
                grid.Rows.Add("door", "north");
                window.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
            });
            var repainted = new System.Collections.Generic.List<System.Drawing.Rectangle>();
            editor.Window.MapPanel.Invalidated += (sender, e) => repainted.Add(e.InvalidRect);
            editor.DragOnMap(2, 3, 2, 3);
            // The first press only selects the empty cell.
            Assert.Null(objectLayer[2, 3]);
            // The first selection repaints its cell, so its highlight shows.
            Assert.Contains(repainted, area => area.Contains(new System.Drawing.Rectangle(32, 48, 16, 16)));
            editor.DragOnMap(2, 3, 2, 3);
            // Pressing the selected cell again edits it, storing the value under its key.
            Assert.Equal("north", objectLayer[2, 3]["door"]);
        }

        [Fact]
        public void TreeSelectsMapsAndMakesNodesCurrentInBold()
        {
            var editor = Editor.WithMap();
            Map first = editor.Map;
            editor.Command("Add Layer");
            editor.Window.AddTileSet(Editor.TileSetImage("second"));
            editor.Window.NewMap("Other", 3, 3, 16);
            // Creating a map selects it.
            Assert.NotSame(first, Map.SelectedMap);

            // A single click on a map node selects that map.
            editor.ClickNode(first.Node);
            Assert.Same(first, Map.SelectedMap);
            editor.DoubleClickNode(first[1].Node);
            Assert.Same(first[1], first.CurrentLayer);
            // Double-clicking a layer node makes the layer current, shown in bold, and clears the
            // bold from the previous one.
            Assert.True(first[1].Node.NodeFont.Bold);
            Assert.False(first[0].Node.NodeFont.Bold);
            var second = (TileSet)first.TileSets[1];
            editor.DoubleClickNode(second.Node);
            Assert.Same(second, first.CurrentTileSet);
            Assert.True(second.Node.NodeFont.Bold);
        }

        [Fact]
        public void RenameAndRemoveNodes()
        {
            var editor = Editor.WithMap();
            editor.Command("Add Layer");
            editor.Command("Add Layer");
            editor.Command("Add Object Layer");
            Layer layer = editor.Map[1];
            // The selected node is what Rename and Remove act on.
            editor.Window.MapTreeView.SelectedNode = layer.Node;
            Editor.WhenShown<RenameWindow>(window =>
            {
                window.Controls.OfType<TextBox>().First().Text = "Clouds";
                window.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
            });
            editor.Command("Rename");
            Assert.Equal("Clouds", layer.Name);
            Assert.Equal("Clouds", layer.Node.Text);

            // The layer is not the current one, so only the command repaints the map panel.
            bool repainted = false;
            editor.Window.MapPanel.Invalidated += (sender, e) => repainted = true;
            editor.Command("Remove");
            Assert.True(repainted);
            // Three layers become two.
            Assert.Equal(2, editor.Map.Levels);
            // The removed layer's node is detached from the tree.
            Assert.Null(layer.Node.TreeView);
            var objectLayer = (ObjectLayer)editor.Map.ObjectLayers[0];
            editor.Window.MapTreeView.SelectedNode = objectLayer.Node;
            editor.Command("Remove");
            Assert.Empty(editor.Map.ObjectLayers);
            // Removing the last object layer also drops its group node.
            Assert.False(editor.Map.Node.Nodes.ContainsKey("Object Layers"));
        }

        [Fact]
        public void MoveALayerUpAndDown()
        {
            var editor = Editor.WithMap();
            editor.Command("Add Layer");
            Layer top = editor.Map[1];
            editor.Window.MapTreeView.SelectedNode = top.Node;
            var menu = (LayerMenuStrip)top.Node.ContextMenuStrip;
            menu.Items.Cast<ToolStripItem>().First(i => i.Text == "MoveUp").PerformClick();
            // Moving up lowers the layer's level, from 1 to 0, and the tree node's index follows.
            Assert.Equal(0, top.Level);
            Assert.Same(top, editor.Map[0]);
            Assert.Equal(0, top.Node.Index);
            menu.Items.Cast<ToolStripItem>().First(i => i.Text == "MoveDown").PerformClick();
            Assert.Equal(1, top.Level);
            Assert.Equal(1, top.Node.Index);
        }

        [Fact]
        public void SaveAndOpenTheMapAgain()
        {
            var editor = Editor.WithMap();
            editor.Command("Add Layer");
            Map map = editor.Map;
            // Tile (3, 1) has value 1 * 4 + 3 = 7.
            map[1][3, 4] = map.CurrentTileSet.Tiles[3, 1];
            string file = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid() + ".map");
            SaveLoad.Save(map, file);

            editor.Window.OpenMap(file);
            Map loaded = Map.SelectedMap;
            Assert.NotSame(map, loaded);
            Assert.Equal("Test Map", loaded.Name);
            Assert.Equal(map.GridSize, loaded.GridSize);
            Assert.Equal(7, loaded[1][3, 4].Value);
            // Layer 1 was added after the tile set, so its other cells are empty. Layer 0 holds
            // tile 0 up to its last cell, (9, 7).
            Assert.Null(loaded[1][2, 4]);
            Assert.Equal(0, loaded[0][9, 7].Value);
            Assert.Equal("tiles", loaded.TileSets[0].Name);
            var before = new Color[64 * 32];
            var after = new Color[64 * 32];
            map.TileSets[0].TilesImage.GetData(before);
            loaded.TileSets[0].TilesImage.GetData(after);
            // The tile image survives the save and open pixel for pixel.
            Assert.Equal(before, after);
            Assert.Contains(loaded.Node, editor.Window.MapTreeView.Nodes.Cast<TreeNode>());
            Assert.IsType<LayerMenuStrip>(loaded[0].Node.ContextMenuStrip);

            // A file that is not a map is refused with Load's message, and the maps stay.
            Editor.WhenShown<Form>(box => box.DialogResult = DialogResult.OK);
            // A PNG path is given as a map. After the message, the tree still holds both maps and
            // the loaded one stays selected.
            editor.Window.OpenMap(Editor.TileSetImage("not a map"));
            Assert.Equal(2, editor.Window.MapTreeView.Nodes.Count);
            Assert.Same(loaded, Map.SelectedMap);
        }
    }
}
