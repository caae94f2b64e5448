/*
 * Dialog for a new map's name, size in tiles and tile size; OK and Cancel close it through their
 * DialogResult, and the caller reads the public boxes once ShowDialog returns OK.
 */
using System.Windows.Forms;

namespace Map_Creator.MainForm
{
    /// <summary>
    /// Asks for the name, the size in tiles and the tile size of a new map.
    /// </summary>
    public class NewMapWindow : Form
    {
        public TextBox NameBox = new TextBox { Text = "Map" };
        /// <summary>
        /// Width and height range from 1 to 1000 tiles, with a 20 by 15 map by default.
        /// </summary>
        public NumericUpDown WidthBox = new NumericUpDown { Minimum = 1, Maximum = 1000, Value = 20 };
        public NumericUpDown HeightBox = new NumericUpDown { Minimum = 1, Maximum = 1000, Value = 15 };
        /// <summary>
        /// Tile size in pixels, from 2 to 256, 32 by default.
        /// </summary>
        public NumericUpDown TileSizeBox = new NumericUpDown { Minimum = 2, Maximum = 256, Value = 32 };

        public NewMapWindow()
        {
            // With two columns, each label sits beside its box row by row, and OK and Cancel share
            // the last row.
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            table.Controls.Add(new Label { Text = "Name" });
            table.Controls.Add(NameBox);
            table.Controls.Add(new Label { Text = "Width" });
            table.Controls.Add(WidthBox);
            table.Controls.Add(new Label { Text = "Height" });
            table.Controls.Add(HeightBox);
            table.Controls.Add(new Label { Text = "Tile Size" });
            table.Controls.Add(TileSizeBox);
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            table.Controls.Add(okButton);
            table.Controls.Add(cancelButton);
            Controls.Add(table);
            // Enter presses OK and Escape presses Cancel.
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(240, 160);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Text = "New Map";
        }
    }
}
