/*
 * Runs single rules of the editor through the Editor helper and direct calls. The rules checked
 * are brush clipping at the map edge, tile-set and layer removal with renumbering, object ID
 * allocation, value cycling in a CustomDataGrid, and loading a cut-off map file.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Map_Creator;
using Map_Creator.MainForm.Controls;
using Map_Creator.MapInfo;
using Xunit;

namespace MapCreator.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the editor's jobs rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void ABrushAtTheMapEdgePaintsOnlyInsideTheMap()
        {
            var editor = Editor.WithMap();
            // Drags from (1, 0) to (2, 1) on the TilesPanel, so the brush spans more than one
            // tile.
            Editor.Drag(editor.Panel<TilesPanel>("TilesPanel"), 16, 1, 0, 2, 1);
            editor.Tool("Paint");
            editor.DragOnMap(9, 7, 9, 7);
            Layer layer = editor.Map.CurrentLayer;
            // The brush reaches past (9, 7). Only cells inside the map change, and the neighbours
            // to the left and above keep 0.
            Assert.Equal(1, layer[9, 7].Value);
            Assert.Equal(0, layer[8, 7].Value);
            Assert.Equal(0, layer[9, 6].Value);
        }

        [Fact]
        public void RemovingAUsedTileSetAsksAndShiftsTheLaterSets()
        {
            var editor = Editor.WithMap();
            editor.Window.AddTileSet(Editor.TileSetImage("second"));
            var first = (TileSet)editor.Map.TileSets[0];
            var second = (TileSet)editor.Map.TileSets[1];
            Layer layer = editor.Map.CurrentLayer;
            // A tile of the second set is written straight into the layer, so its TileSetIndex of
            // 1 must later move to 0.
            layer[2, 2] = second.Tiles[3, 0];
            editor.Window.MapTreeView.SelectedNode = first.Node;

            // Answers the confirmation with No, so both sets remain.
            Editor.WhenShown<Form>(question => question.DialogResult = DialogResult.No);
            editor.Command("Remove");
            Assert.Equal(2, editor.Map.Sets);

            Editor.WhenShown<Form>(question => question.DialogResult = DialogResult.Yes);
            editor.Command("Remove");
            // After Yes, the second set moves to index 0 and its tile in the layer follows it.
            // Cells that held the first set's tiles become null, and the second set becomes
            // current.
            Assert.Equal(new[] { second }, editor.Map.TileSets.ToArray());
            Assert.Equal(0, second.Index);
            Assert.Equal(0, layer[2, 2].TileSetIndex);
            Assert.Null(layer[0, 0]);
            Assert.Same(second, editor.Map.CurrentTileSet);
        }

        [Fact]
        public void RemovingALayerRenumbersTheLevelsAboveIt()
        {
            var editor = Editor.WithMap();
            editor.Command("Add Layer");
            editor.Command("Add Layer");
            // Bottom is level 0 and top is level 2. Removing the bottom leaves two levels, top
            // drops to level 1, and the current layer becomes Map[0].
            Layer bottom = editor.Map[0], top = editor.Map[2];
            editor.Window.MapTreeView.SelectedNode = bottom.Node;
            editor.Command("Remove");
            Assert.Equal(2, editor.Map.Levels);
            Assert.Equal(1, top.Level);
            Assert.Same(editor.Map[0], editor.Map.CurrentLayer);
        }

        [Fact]
        public void AnObjectMadeAfterOneWithAGivenIdGetsAnotherId()
        {
            // If a fresh ObjectLayer gets ID n, this one is given n + 1, and the next fresh ID
            // must not reuse n + 1.
            var given = new ObjectLayer(new ObjectLayer().ID + 1);
            Assert.NotEqual(given.ID, new ObjectLayer().ID);
        }

        [Fact]
        public void DataValuesCycle()
        {
            var ints = new CustomDataGrid(typeof(int), new Microsoft.Xna.Framework.Point(1, 1));
            // An int grid maps 9 to 0 and null to 1, while a bool grid flips the value.
            Assert.Equal(0, ints.NextValue(9));
            Assert.Equal(1, ints.NextValue(null));
            var bools = new CustomDataGrid(typeof(bool), new Microsoft.Xna.Framework.Point(1, 1));
            Assert.Equal(false, bools.NextValue(true));
            Assert.Equal(true, bools.NextValue(false));
        }

        [Fact]
        public void OpeningATruncatedMapFileFails()
        {
            var editor = Editor.WithMap();
            string file = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid() + ".map");
            SaveLoad.Save(editor.Map, file);
            byte[] bytes = File.ReadAllBytes(file);
            // Keeps only the first half of the saved bytes, so Load hits the end of data and must
            // throw InvalidDataException.
            File.WriteAllBytes(file, bytes.Take(bytes.Length / 2).ToArray());
            Assert.Throws<InvalidDataException>(() => SaveLoad.Load(file));
        }
    }
}
