namespace Map_Creator.AnimatedTileEditor
{
    partial class AnimatedTileEditorForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TileSetPanel = new System.Windows.Forms.Panel();
            this.SaveButton = new System.Windows.Forms.Button();
            this.redoUndoStrip1 = new Map_Creator.RedoUndo.RedoUndoStrip(this.components);
            this.AnimationStrip = new AnimationStrip(this.components);
            this.TileSetControl = new TileSetControl(this.components);
            this.TileSetPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // TileSetPanel
            // 
            this.TileSetPanel.AutoScroll = true;
            this.TileSetPanel.Controls.Add(this.TileSetControl);
            this.TileSetPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TileSetPanel.Name = "TileSetPanel";
            this.TileSetPanel.TabIndex = 0;
            // 
            // TileSetControl
            // 
            this.TileSetControl.Location = new System.Drawing.Point(0, 0);
            this.TileSetControl.Name = "TileSetControl";
            this.TileSetControl.Size = new System.Drawing.Size(0, 0);
            this.TileSetControl.TabIndex = 0;
            // 
            // AnimationStrip
            // 
            this.AnimationStrip.Dock = System.Windows.Forms.DockStyle.Top;
            this.AnimationStrip.Name = "AnimationStrip";
            this.AnimationStrip.Size = new System.Drawing.Size(400, 80);
            this.AnimationStrip.TabIndex = 1;
            // 
            // SaveButton
            // 
            this.SaveButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.TabIndex = 2;
            this.SaveButton.Text = "Save";
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // redoUndoStrip1
            // 
            this.redoUndoStrip1.Name = "redoUndoStrip1";
            this.redoUndoStrip1.TabIndex = 3;
            // 
            // AnimatedTileEditorForm
            // 
            this.ClientSize = new System.Drawing.Size(400, 400);
            this.Controls.Add(this.TileSetPanel);
            this.Controls.Add(this.AnimationStrip);
            this.Controls.Add(this.SaveButton);
            this.Controls.Add(this.redoUndoStrip1);
            this.Name = "AnimatedTileEditorForm";
            this.Text = "Animated Tile Editor";
            this.TileSetPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel TileSetPanel;
        private TileSetControl TileSetControl;
        private AnimationStrip AnimationStrip;
        private System.Windows.Forms.Button SaveButton;
        private Map_Creator.RedoUndo.RedoUndoStrip redoUndoStrip1;
    }
}
