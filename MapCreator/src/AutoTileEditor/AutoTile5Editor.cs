/*
 * Dialog for editing one auto tile against a tile set: the tile set control shows the set's image,
 * the designer edits the given data with undo and redo, and Save closes the dialog with OK and
 * stores the designer's result in TileResult.
 */
using System.Windows.Forms;
using Map;
using Map_Creator.AnimatedTileEditor;
using Map_Creator.MapInfo;

namespace Map_Creator.AutoTileEditor
{
    public partial class AutoTile5Editor : Form
    {
        public AutoTileData TileResult;
        public AutoTile5Editor(TileSet set, AutoTileData tileData)
        {
            InitializeComponent();
            TileSetControl.Initialize(set);
            AutoTileDesigner.Initialize(tileData, set, TileSetControl, redoUndoStrip1);
            TileSetPanel.Width = set.TilesImage.Width
                + SystemInformation.VerticalScrollBarWidth;
            TileSetControl.Width = set.TilesImage.Width;
            TileSetControl.Height = set.TilesImage.Height;
            // Width fits the scrollable tile panel, the designer's right edge and 50 pixels of
            // margin; the designed height is kept.
            Size = new System.Drawing.Size(TileSetPanel.Width + AutoTileDesigner.Right + 50,
                Size.Height);
        }

        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            // A modally shown form closes once this handler returns, so TileResult stays null
            // unless Save was clicked.
            DialogResult = DialogResult.OK;
            TileResult = AutoTileDesigner.GetAutoTile();
        }
    }
}
