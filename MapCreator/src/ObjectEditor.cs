/*
 * Shows an object's key/value pairs in a two-column grid; clicking OK rebuilds Data from the grid,
 * while Cancel or closing leaves Data as the object that was passed in.
 */
using System.Windows.Forms;
using Map;

namespace Map_Creator
{
    /// <summary>
    /// Edits the key/value pairs of one object; on OK, Data holds the rows that have a key.
    /// </summary>
    public class ObjectEditor : Form
    {
        public ObjectData Data;
        private DataGridView Grid;

        public ObjectEditor(ObjectData data)
        {
            Grid = new DataGridView { Dock = DockStyle.Fill };
            Grid.Columns.Add("Key", "Key");
            Grid.Columns.Add("Value", "Value");
            if (data != null)
                foreach (var pair in data)
                    Grid.Rows.Add(pair.Key, pair.Value);

            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            // Data is rebuilt before the dialog closes with OK, so the caller sees the edited
            // pairs.
            okButton.Click += (sender, e) => Data = ReadGrid();
            Controls.Add(Grid);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(300, 250);
            Text = "Object";
            // Starts as the given object, which may be null, so a cancelled edit returns it
            // unchanged.
            Data = data;
        }

        private ObjectData ReadGrid()
        {
            // Commits a cell still being edited; without this the last typed value would be lost.
            Grid.EndEdit();
            var data = new ObjectData();
            foreach (DataGridViewRow row in Grid.Rows)
            {
                var key = row.Cells[0].Value as string;
                // Rows with no key are skipped, which includes the grid's empty new row, and a
                // missing value is stored as "".
                if (!string.IsNullOrEmpty(key))
                    data[key] = (row.Cells[1].Value as string) ?? "";
            }
            return data;
        }
    }
}
