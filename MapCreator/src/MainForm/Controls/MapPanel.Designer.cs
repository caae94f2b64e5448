namespace Map_Creator.MainForm.Controls
{
	partial class MapPanel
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
			this.SuspendLayout();
			// 
			// MapPanel
			// 
			this.Name = "MapPanel";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
