/*
 * Dialog that edits one name: name starts as the current name and takes the text box's text only
 * when OK is clicked, so Cancel or closing leaves it unchanged.
 */
using System.Windows.Forms;

namespace Map_Creator
{
    /// <summary>
    /// Asks for a new name; on OK the text box's text is in name.
    /// </summary>
    public class RenameWindow : Form
    {
        public string name;
        private TextBox NameTextBox;

        public RenameWindow(string currentName)
        {
            name = currentName;
            NameTextBox = new TextBox { Text = currentName, Dock = DockStyle.Top };
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Left };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            okButton.Click += (sender, e) => name = NameTextBox.Text;
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            // Added last, the text box is docked first and spans the top, and the two buttons
            // share the space below it.
            Controls.Add(NameTextBox);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(220, 50);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Text = "Rename";
        }
    }
}
