using System.Windows.Forms;
using Map;
using Map_Creator.AnimatedTileEditor;
using Map_Creator.MapInfo;
using Map_Creator.RedoUndo.Actions;
using Point = Microsoft.Xna.Framework.Point;

namespace Map_Creator.MainForm.Controls
{
    /// <summary>
    /// The AutoTilesPanel for the tile set's defined animated tiles: a double click opens the
    /// animated tile editor for that cell.
    /// </summary>
    public class AnimatedTilesPanel : AutoTilesPanel
    {
        protected override TileStructGrid DefinedTiles(TileSet set)
        {
            return set.DefinedAnimatedTiles;
        }

        protected override void EditTile(TileSet set, Point tileLocation)
        {
            var editor = new AnimatedTileEditorForm(set, (AnimatedTile)set.DefinedAnimatedTiles[tileLocation]);
            if (editor.ShowDialog() == DialogResult.OK)
            {
                ActionHandler.MainActionHandler.AddActionAndExecute(new AnimatedTileChange(editor.TileResult, set, tileLocation));
                Invalidate();
            }
            editor.Dispose();
        }
    }
}
