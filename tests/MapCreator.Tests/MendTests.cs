/*
 * Drives the editor through an Editor test helper to check undo and redo of strokes, tile-set
 * removal, clearing a defined auto tile, copying and pasting auto tiles, and how a lone auto tile
 * is drawn. DefineAutoTile defines the auto tile through ActionHandler.MainActionHandler, the same
 * handler that the editor's Undo and Redo act on. PaintAutoTiles depends on that entry sitting at
 * (0, 0) of the AutoTiles tab. So tests call DefineAutoTile before PaintAutoTiles.
 */
using System.Linq;
using System.Windows.Forms;
using Map;
using Map_Creator;
using Map_Creator.AutoTileEditor;
using Map_Creator.MapInfo;
using Map_Creator.RedoUndo.Actions;
using Microsoft.Xna.Framework;
using Xunit;

namespace MapCreator.Tests
{
    /// <summary>
    /// Faults that were on the jobs' paths: each test failed before its mend.
    /// </summary>
    public class MendTests
    {
        /// <summary>Defines a type-5 auto tile from tiles 0 to 5 at (0, 0) of the AutoTiles tab, as its editor does.</summary>
        static AutoTileData DefineAutoTile(Editor editor)
        {
            TileSet set = editor.Map.CurrentTileSet;
            // The tiles are picked as (i % 4, i / 4): i = 0..5 gives (0,0), (1,0), (2,0), (3,0),
            // (0,1) and (1,1) of the tile set.
            var data = new AutoTileData(AutoTileType.AutoTile5, Enumerable.Range(0, 6).Select(i => set.Tiles[i % 4, i / 4]).ToArray());
            // Running the change through the action handler puts it on the undo history, so a
            // later Undo can restore this definition.
            ActionHandler.MainActionHandler.AddActionAndExecute(new AutoTileChange(data, set, new Point(0, 0)));
            return data;
        }

        static void PaintAutoTiles(Editor editor, int x1, int y1, int x2, int y2)
        {
            editor.SelectTab("AutoTiles");
            // Picks the entry at (0, 0) of the AutoTilesPanel, where DefineAutoTile put the auto
            // tile, before the Paint tool draws with it.
            Editor.Drag(editor.Panel<Map_Creator.MainForm.Controls.AutoTilesPanel>("AutoTilesPanel"), 16, 0, 0, 0, 0);
            editor.Tool("Paint");
            editor.DragOnMap(x1, y1, x2, y2);
        }

        [Fact]
        public void RemovingAnUnusedTileSetFromAMapWithAnEmptyLayer()
        {
            var editor = Editor.WithMap();
            editor.Command("Add Layer");
            editor.Window.AddTileSet(Editor.TileSetImage("unused"));
            // The map starts with one tile set, so index 1 is the set just added.
            var unused = (TileSet)editor.Map.TileSets[1];
            Assert.False(editor.Map.IsTileSetUsed(unused));

            // Selecting the set's tree node makes the Remove command act on that tile set.
            editor.Window.MapTreeView.SelectedNode = unused.Node;
            editor.Command("Remove");
            Assert.Equal(1, editor.Map.Sets);
            // Cell (0, 0) of the current layer still holds a tile with value 0 after the removal.
            Assert.Equal(0, editor.Map.CurrentLayer[0, 0].Value);
        }

        [Fact]
        public void SavingAnEmptyAutoTileDesignClearsTheCell()
        {
            var editor = Editor.WithMap();
            TileSet set = editor.Map.CurrentTileSet;
            DefineAutoTile(editor);
            // An AutoTile5Editor with no design yields a null TileResult, and an AutoTileChange
            // given null empties the slot at (0, 0).
            AutoTileData result = new AutoTile5Editor(set, null).TileResult;
            Assert.Null(result);
            ActionHandler.MainActionHandler.AddActionAndExecute(new AutoTileChange(result, set, new Point(0, 0)));
            Assert.Null(set.DefinedAutoTiles[0, 0]);
            editor.Undo();
            Assert.IsType<AutoTile5>(set.DefinedAutoTiles[0, 0]);
        }

        [Fact]
        public void AClickOfAnotherButtonRecordsNoStrokeAgain()
        {
            var editor = Editor.WithMap();
            // Counts are compared against the starting count, not against fixed numbers.
            int before = editor.UndoCount;
            // Picks tile 1 from the TilesPanel; the Redo check at the end expects that value at
            // (2, 1).
            Editor.Drag(editor.Panel<Map_Creator.MainForm.Controls.TilesPanel>("TilesPanel"), 16, 1, 0, 1, 0);
            editor.Tool("Paint");
            editor.DragOnMap(1, 1, 2, 1);
            Assert.Equal(before + 1, editor.UndoCount);
            // A right-button press and release on the map must not add a second entry for the
            // stroke already recorded.
            Editor.Mouse(editor.Window.MapPanel, "OnMouseDown", MouseButtons.Right, 5, 5);
            Editor.Mouse(editor.Window.MapPanel, "OnMouseUp", MouseButtons.Right, 5, 5);
            Assert.Equal(before + 1, editor.UndoCount);

            editor.Undo();
            // A middle-button release with no press follows the Undo; the count stays at before,
            // and Redo still brings back the stroke.
            Editor.Mouse(editor.Window.MapPanel, "OnMouseUp", MouseButtons.Middle, 5, 5);
            Assert.Equal(before, editor.UndoCount);
            editor.Redo();
            Assert.Equal(1, editor.Map.CurrentLayer[2, 1].Value);
        }

        [Fact]
        public void UndoOfAStrokeOverAutoTilesAndCopyPasteKeepThem()
        {
            var editor = Editor.WithMap();
            DefineAutoTile(editor);
            PaintAutoTiles(editor, 1, 1, 3, 1);
            Layer layer = editor.Map.CurrentLayer;

            editor.Tool("Select");
            // Row 1 is selected, then copied and pasted, and the checks look at row 4.
            editor.DragOnMap(1, 1, 3, 1);
            editor.Tool("Copy");
            editor.DragOnMap(1, 4, 3, 4);
            editor.Tool("Paste");
            Assert.All(Enumerable.Range(1, 3), x => Assert.IsType<AutoTile5>(layer[x, 4]));
            // The middle pasted cell has auto tiles on both sides, so its corners are Left |
            // Right.
            Assert.Equal(AutoTile5Corners.Left | AutoTile5Corners.Right, ((AutoTile5)layer[2, 4]).Corners);

            editor.SelectTab("Tiles");
            editor.Tool("Paint");
            // Plain tiles painted over the auto-tile stroke replace them, and Undo must bring back
            // all three AutoTile5 cells.
            editor.DragOnMap(1, 1, 3, 1);
            Assert.IsType<Tile>(layer[2, 1]);
            editor.Undo();
            Assert.All(Enumerable.Range(1, 3), x => Assert.IsType<AutoTile5>(layer[x, 1]));
        }

        [Fact]
        public void ALoneAutoTileDrawsItsOwnQuarters()
        {
            var editor = Editor.WithMap();
            DefineAutoTile(editor);
            var entry = (AutoTile5)editor.Map.CurrentTileSet.DefinedAutoTiles[0, 0];
            // From the six tiles DefineAutoTile passes in, the entry keeps indices 0, 1, 3 and 4
            // as its corner values.
            Assert.Equal(new[] { 0, 1, 3, 4 }, entry.CornerValues);

            PaintAutoTiles(editor, 5, 5, 5, 5);
            var lone = (AutoTile5)editor.Map.CurrentLayer[5, 5];
            // A cell painted with no neighbours gets no corner flags but uses the same corner
            // values as the definition.
            Assert.Equal((AutoTile5Corners)0, lone.Corners);
            Assert.Equal(new[] { 0, 1, 3, 4 }, lone.CornerValues);
        }
    }
}
