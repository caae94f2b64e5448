namespace Map_Creator.MainForm.Controls
{
	partial class TilesPanels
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

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.TabControl = new System.Windows.Forms.TabControl();
			this.TilesPage = new System.Windows.Forms.TabPage();
			this.AnimatedTilesPage = new System.Windows.Forms.TabPage();
			this.AutoTilesPage = new System.Windows.Forms.TabPage();
			this.TilesPanel = new TilesPanel();
			this.AnimatedTilesPanel = new AnimatedTilesPanel();
			this.AutoTilesPanel = new AutoTilesPanel();
			this.TabControl.SuspendLayout();
			this.TilesPage.SuspendLayout();
			this.AnimatedTilesPage.SuspendLayout();
			this.AutoTilesPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// TabControl
			// 
			this.TabControl.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
			this.TabControl.Controls.Add(this.TilesPage);
			this.TabControl.Controls.Add(this.AnimatedTilesPage);
			this.TabControl.Controls.Add(this.AutoTilesPage);
			this.TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TabControl.HotTrack = true;
			this.TabControl.Location = new System.Drawing.Point(0, 0);
			this.TabControl.Margin = new System.Windows.Forms.Padding(0);
			this.TabControl.Name = "TabControl";
			this.TabControl.SelectedIndex = 0;
			this.TabControl.Size = new System.Drawing.Size(242, 157);
			this.TabControl.TabIndex = 0;
			this.TabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.OnTabSelect);
			// 
			// TilesPage
			// 
			this.TilesPage.AutoScroll = true;
			this.TilesPage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.TilesPage.Controls.Add(this.TilesPanel);
			this.TilesPage.Location = new System.Drawing.Point(4, 25);
			this.TilesPage.Margin = new System.Windows.Forms.Padding(0);
			this.TilesPage.Name = "TilesPage";
			this.TilesPage.Size = new System.Drawing.Size(234, 128);
			this.TilesPage.TabIndex = 0;
			this.TilesPage.Text = "Tiles";
			this.TilesPage.UseVisualStyleBackColor = true;
			// 
			// AnimatedTilesPage
			// 
			this.AnimatedTilesPage.AutoScroll = true;
			this.AnimatedTilesPage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.AnimatedTilesPage.Controls.Add(this.AnimatedTilesPanel);
			this.AnimatedTilesPage.Location = new System.Drawing.Point(4, 25);
			this.AnimatedTilesPage.Margin = new System.Windows.Forms.Padding(0);
			this.AnimatedTilesPage.Name = "AnimatedTilesPage";
			this.AnimatedTilesPage.Size = new System.Drawing.Size(234, 128);
			this.AnimatedTilesPage.TabIndex = 1;
			this.AnimatedTilesPage.Text = "AnimatedTiles";
			this.AnimatedTilesPage.UseVisualStyleBackColor = true;
			// 
			// AutoTilesPage
			// 
			this.AutoTilesPage.Controls.Add(this.AutoTilesPanel);
			this.AutoTilesPage.Location = new System.Drawing.Point(4, 25);
			this.AutoTilesPage.Name = "AutoTilesPage";
			this.AutoTilesPage.Size = new System.Drawing.Size(234, 128);
			this.AutoTilesPage.TabIndex = 2;
			this.AutoTilesPage.Text = "AutoTiles";
			this.AutoTilesPage.UseVisualStyleBackColor = true;
			// 
			// TilesPanel
			// 
			this.TilesPanel.Location = new System.Drawing.Point(0, 0);
			this.TilesPanel.Name = "TilesPanel";
			this.TilesPanel.Size = new System.Drawing.Size(0, 0);
			this.TilesPanel.TabIndex = 0;
			this.TilesPanel.Text = "TilesPanel";
			this.TilesPanel.SizeChanged += new System.EventHandler(this.OnSizeChanged);
			// 
			// AnimatedTilesPanel
			// 
			this.AnimatedTilesPanel.Location = new System.Drawing.Point(0, 0);
			this.AnimatedTilesPanel.Name = "AnimatedTilesPanel";
			this.AnimatedTilesPanel.Size = new System.Drawing.Size(0, 0);
			this.AnimatedTilesPanel.TabIndex = 0;
			this.AnimatedTilesPanel.Text = "AnimatedTilesPanel";
			this.AnimatedTilesPanel.SizeChanged += new System.EventHandler(this.OnSizeChanged);
			// 
			// AutoTilesPanel
			// 
			this.AutoTilesPanel.Location = new System.Drawing.Point(0, 0);
			this.AutoTilesPanel.Name = "AutoTilesPanel";
			this.AutoTilesPanel.Size = new System.Drawing.Size(0, 0);
			this.AutoTilesPanel.TabIndex = 0;
			this.AutoTilesPanel.Text = "autoTilesPanel1";
			// 
			// TilesPanels
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.TabControl);
			this.Name = "TilesPanels";
			this.Size = new System.Drawing.Size(242, 157);
			this.TabControl.ResumeLayout(false);
			this.TilesPage.ResumeLayout(false);
			this.AnimatedTilesPage.ResumeLayout(false);
			this.AutoTilesPage.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.TabControl TabControl;
		private System.Windows.Forms.TabPage TilesPage;
		private TilesPanel TilesPanel;
		private System.Windows.Forms.TabPage AnimatedTilesPage;
		private AnimatedTilesPanel AnimatedTilesPanel;
		private System.Windows.Forms.TabPage AutoTilesPage;
		private AutoTilesPanel AutoTilesPanel;
	}
}
