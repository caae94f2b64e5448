using System.Windows.Forms;
using Map_Creator.MapInfo;

namespace Map_Creator.AnimatedTileEditor
{
    /// <summary>
    /// Editor of one animated tile: double click a tile of the set to add it as a frame, click the
    /// strip to insert or replace the selected tile, right click a frame to remove it.
    /// </summary>
    public partial class AnimatedTileEditorForm : Form
    {
        public AnimatedTile TileResult;

        public AnimatedTileEditorForm(TileSet set, AnimatedTile tile)
        {
            InitializeComponent();
            TileSetControl.Initialize(set);
            AnimationStrip.Initialize(tile, set, TileSetControl, redoUndoStrip1);
            TileSetControl.Width = set.TilesImage.Width;
            TileSetControl.Height = set.TilesImage.Height;
        }

        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            // An empty strip gives no tile, as the auto tile designers do.
            TileResult = AnimationStrip.GetAnimatedTile();
            if (TileResult.Frames.Length == 0)
                TileResult = null;
            DialogResult = DialogResult.OK;
        }
    }
}
