using System;
using System.ComponentModel;
using System.Windows.Forms;

using Map;
using Map_Creator.MainForm.Controls;


namespace Map_Creator.MainForm.Controls.MenuStrips.GenericMenuItems
{
    public class RenameMenuItem : ToolStripMenuItem
    {
        #region Fields (1) 

        private IContainer components;

        #endregion Fields 

        #region Constructors (2) 

        public RenameMenuItem()
        {
            InitializeComponent();
        }

        public RenameMenuItem(IContainer container)
        {
            // The container owns this item and disposes it with itself.
            container.Add(this);
            InitializeComponent();
        }

        #endregion Constructors 

        #region Methods (3) 

        // Protected Methods (1) 

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Private Methods (2) 

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Text = "Rename";
            this.Click += new EventHandler(this.OnClick);
        }

        private void OnClick(object sender, EventArgs e)
        {
            ExtendedTreeNode node = MapTreeView.Instance.SelectedNode as ExtendedTreeNode;
            // Only ExtendedTreeNode entries carry an object to rename.
            if (node == null) return;
            
            RenameWindow renameWindow = new RenameWindow(node.Text);
            if (renameWindow.ShowDialog() == DialogResult.OK)
                node.Text = renameWindow.name;
            // Runs even when the dialog is cancelled, writing the unchanged node text back to the
            // object's name.
            node.Obj.Name = node.Text;
        }

        #endregion Methods 
    }
}
