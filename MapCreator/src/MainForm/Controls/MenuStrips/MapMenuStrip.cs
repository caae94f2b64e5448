/*
 * A context menu with Rename and Remove items, both built in InitializeComponent, which each
 * constructor calls. The items are handed the components container, so disposing the strip also
 * disposes them.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Map_Creator.MainForm.Controls.MenuStrips
{
    public class MapMenuStrip : ContextMenuStrip
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The components container is created in InitializeComponent; disposing it releases the
        /// menu items registered with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.renameMenuItem1 = new Map_Creator.MainForm.Controls.MenuStrips.GenericMenuItems.RenameMenuItem(components);
            this.removeMenuItem1 = new Map_Creator.MainForm.Controls.MenuStrips.GenericMenuItems.RemoveMenuItem(components);
            this.SuspendLayout();
            // 
            // renameMenuItem1
            // 
            this.renameMenuItem1.Name = "renameMenuItem1";
            this.renameMenuItem1.Size = new System.Drawing.Size(117, 22);
            this.renameMenuItem1.Text = "Rename";
            // 
            // removeMenuItem1
            // 
            this.removeMenuItem1.Name = "removeMenuItem1";
            this.removeMenuItem1.Size = new System.Drawing.Size(117, 22);
            this.removeMenuItem1.Text = "Remove";
            // 
            // MapMenuStrip
            // 
            this.Items.AddRange(new ToolStripItem[] {this.renameMenuItem1, this.removeMenuItem1});
            this.Size = new Size(118, 48);
            this.ResumeLayout(false);
        }
        GenericMenuItems.RenameMenuItem renameMenuItem1;
        GenericMenuItems.RemoveMenuItem removeMenuItem1;

        #endregion

        #region Constructor
        public MapMenuStrip()
        {
            InitializeComponent();
        }
        public MapMenuStrip(System.ComponentModel.IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }
        #endregion
    }
}
