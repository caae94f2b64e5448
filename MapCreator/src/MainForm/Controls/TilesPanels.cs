/*
 * Hosts tab pages for plain, animated and auto tiles and keeps the selected tile set's
 * SelectionSource pointing at the list that matches the visible tab. Tab changes record the page's
 * first control as the active one, and a primary tile set change reads it again. The control's
 * width follows its panels' size plus room for a scroll bar and borders.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using Map_Creator.MapInfo;
using Map_Creator.XNA;
using Map;

#endregion

namespace Map_Creator.MainForm.Controls
{
	using Map = Map_Creator.MapInfo.Map;

	public partial class TilesPanels : UserControl
	{
		public GraphicsDeviceControl ActiveTilesControl;

		public TilesPanels()
		{
			InitializeComponent();
			// Called with dummy arguments so ActiveTilesControl is set before any tile set event
			// reads it; the handler ignores both arguments.
			OnTabSelect(TilesPanel, null);
			TileSet.PrimaryTileSetChanged += TileSet_PrimaryTileSetChanged;
		}

		private void TileSet_PrimaryTileSetChanged(Map map)
		{
			if (map == null) return;
			// The tile set comes from the selected map, not from the event's map argument.
			TileSet tileSet = Map.SelectedMap.CurrentTileSet;
			if (tileSet == null) return;
			// Names match the designer's control names; any other name leaves SelectionSource
			// unchanged.
			switch (ActiveTilesControl.Name)
			{
				case "TilesPanel":
					tileSet.SelectionSource = tileSet.Tiles;
					break;
				case "AnimatedTilesPanel":
					tileSet.SelectionSource = tileSet.DefinedAnimatedTiles;
					break;
				case "AutoTilesPanel":
					tileSet.SelectionSource = tileSet.DefinedAutoTiles;
					break;
			}
		}

		private void OnSizeChanged(object sender, EventArgs e)
		{
			Size size = ((Control) sender).Size;
            // If the panel is 256 wide, the scroll bar 17 and a 3D border 2, the width becomes 256
            // + 17 + 4 + 8 = 285; the height equals the panel's.
            Size = new Size(size.Width + SystemInformation.VerticalScrollBarWidth + SystemInformation.Border3DSize.Width * 2 + 8, size.Height);
		}

		private void OnTabSelect(object sender, TabControlEventArgs e)
		{
			// Each tab page's first control is taken to be its tile panel.
			ActiveTilesControl = (GraphicsDeviceControl)TabControl.SelectedTab.Controls[0];
			if (Map.SelectedMap == null) return;
			if (Map.SelectedMap.CurrentTileSet == null) return;
			TileSet tileSet = Map.SelectedMap.CurrentTileSet;
			// A left press at tile (1, 1) is fed to the tile set's selection before the source
			// list is swapped.
			tileSet.Selection.OnMouseDown(new Microsoft.Xna.Framework.Point(1, 1), MouseButtons.Left);
			switch (ActiveTilesControl.Name)
			{
				case "TilesPanel":
					tileSet.SelectionSource = tileSet.Tiles;
					break;
				case "AnimatedTilesPanel":
					tileSet.SelectionSource = tileSet.DefinedAnimatedTiles;
					break;
				case "AutoTilesPanel":
					tileSet.SelectionSource = tileSet.DefinedAutoTiles;
					break;
			}
		}
	}
}
