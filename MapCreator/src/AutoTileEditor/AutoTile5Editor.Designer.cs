namespace Map_Creator.AutoTileEditor
{
    partial class AutoTile5Editor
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
            this.AutoTileDesigner = new AutoTiles5AutoDesigner(this.components);
            this.TileSetControl = new Map_Creator.AnimatedTileEditor.TileSetControl(this.components);
            this.TileSetPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // TileSetPanel
            // 
            this.TileSetPanel.AutoScroll = true;
            this.TileSetPanel.Controls.Add(this.TileSetControl);
            this.TileSetPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.TileSetPanel.Location = new System.Drawing.Point(246, 0);
            this.TileSetPanel.Name = "TileSetPanel";
            this.TileSetPanel.Size = new System.Drawing.Size(38, 262);
            this.TileSetPanel.TabIndex = 5;
            // 
            // SaveButton
            // 
            this.SaveButton.Location = new System.Drawing.Point(145, 216);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(75, 23);
            this.SaveButton.TabIndex = 7;
            this.SaveButton.Text = "Save";
            this.SaveButton.UseVisualStyleBackColor = true;
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // redoUndoStrip1
            // 
            this.redoUndoStrip1.Location = new System.Drawing.Point(0, 0);
            this.redoUndoStrip1.Name = "redoUndoStrip1";
            this.redoUndoStrip1.Size = new System.Drawing.Size(246, 25);
            this.redoUndoStrip1.TabIndex = 8;
            this.redoUndoStrip1.Text = "redoUndoStrip1";
            // 
            // AutoTileDesigner
            // 
            this.AutoTileDesigner.Location = new System.Drawing.Point(72, 98);
            this.AutoTileDesigner.Name = "AutoTileDesigner";
            this.AutoTileDesigner.Size = new System.Drawing.Size(96, 64);
            this.AutoTileDesigner.TabIndex = 6;
            // 
            // TileSetControl
            // 
            this.TileSetControl.Location = new System.Drawing.Point(0, 0);
            this.TileSetControl.Name = "TileSetControl";
            this.TileSetControl.Size = new System.Drawing.Size(0, 0);
            this.TileSetControl.TabIndex = 1;
            this.TileSetControl.Text = "TileSetControl";
            // 
            // AutoTile5Editor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.redoUndoStrip1);
            this.Controls.Add(this.SaveButton);
            this.Controls.Add(this.AutoTileDesigner);
            this.Controls.Add(this.TileSetPanel);
            this.Name = "AutoTile5Editor";
            this.Text = "AutoTile5Editor";
            this.TileSetPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel TileSetPanel;
        private Map_Creator.AnimatedTileEditor.TileSetControl TileSetControl;
        private AutoTiles5AutoDesigner AutoTileDesigner;
        private System.Windows.Forms.Button SaveButton;
        private Map_Creator.RedoUndo.RedoUndoStrip redoUndoStrip1;
    }
}
