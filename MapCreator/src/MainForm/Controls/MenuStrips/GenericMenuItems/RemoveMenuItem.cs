using System.ComponentModel;
using System.Windows.Forms;
using Map_Creator.MainForm.Controls;
using Map_Creator.MapInfo;

namespace Map_Creator.MainForm.Controls.MenuStrips.GenericMenuItems
{
    /// <summary>
    /// General Remove Menu Item
    /// </summary>
    public class RemoveMenuItem : ToolStripMenuItem
    {
        private IContainer components;

        #region Disposal

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #endregion

        private void InitializeComponent()
        {
            ShortcutKeys = Keys.Delete;
            Text = "Remove";
            Click += OnClick;
        }

        #region Constructors

        /// <summary>
        /// The Contructor Called When Created As Part Of A Tree/List
        /// </summary>
        /// <remarks>
        /// Supports The Windows Forms Designer
        /// </remarks>
        public RemoveMenuItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Designer Constructor
        /// </summary>
        public RemoveMenuItem(IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeComponent();
        }

        #endregion

        #region Events
        
        /// <summary>
        /// Removes whatever object is selected in the map tree, using the Delete key or the menu,
        /// whatever its node type.
        /// </summary>
        private void OnClick(object sender, System.EventArgs e)
        {
            ExtendedTreeNode node = MapTreeView.Instance.SelectedNode as ExtendedTreeNode;

            // Nothing is removed when no node is selected or the selected node is not an
            // ExtendedTreeNode, such as a plain group node like "Layers".
            if (node == null)
                return;

            // The delete runs directly and is not added to the undo strip, so it cannot be undone
            // from the toolbar.
            node.Obj.Delete();
        }

        #endregion
    }
}
