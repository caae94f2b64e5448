using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Map_Creator.MainForm.Controls.MenuStrips
{
	public partial class LayerMenuStrip : ContextMenuStrip
	{
		private IContainer components;
		private GenericMenuItems.RenameMenuItem renameMenuItem1;
		private GenericMenuItems.RemoveMenuItem removeMenuItem1;
		private ToolStripMenuItem MoveUpMenuItem;
		private ToolStripMenuItem MoveDownMenuItem;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.renameMenuItem1 = new Map_Creator.MainForm.Controls.MenuStrips.GenericMenuItems.RenameMenuItem(this.components);
			this.removeMenuItem1 = new Map_Creator.MainForm.Controls.MenuStrips.GenericMenuItems.RemoveMenuItem(this.components);
			this.MoveUpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.MoveDownMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.SuspendLayout();

			// renameMenuItem1
			this.renameMenuItem1.Name = "renameMenuItem1";
			this.renameMenuItem1.Size = new System.Drawing.Size(135, 22);
			this.renameMenuItem1.Text = "Rename";

			// removeMenuItem1
			this.removeMenuItem1.Name = "removeMenuItem1";
			this.removeMenuItem1.Size = new System.Drawing.Size(135, 22);
			this.removeMenuItem1.Text = "Remove";

			// MoveUpMenuItem
			this.MoveUpMenuItem.Name = "MoveUpMenuItem";
			this.MoveUpMenuItem.Size = new System.Drawing.Size(135, 22);
			this.MoveUpMenuItem.Text = "MoveUp";
			this.MoveUpMenuItem.Click += new System.EventHandler(this.MoveUpOnClick);

			// MoveDownMenuItem
			this.MoveDownMenuItem.Name = "MoveDownMenuItem";
			this.MoveDownMenuItem.Size = new System.Drawing.Size(135, 22);
			this.MoveDownMenuItem.Text = "MoveDown";
			this.MoveDownMenuItem.Click += new System.EventHandler(this.MoveDownOnClick);

			// LayerMenuStrip
			this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.renameMenuItem1,
				this.MoveUpMenuItem,
				this.MoveDownMenuItem,
				this.removeMenuItem1});
			this.Size = new System.Drawing.Size(136, 92);

			this.Opened += new EventHandler(this.OnOpened);
			this.ResumeLayout(false);
		}
	}
}
