/*
 * Shows the selected map as an XNA-drawn control and routes mouse input to a painter chosen by the
 * draw mode. Static Map events keep one painter per mode current: the map's selection for Select,
 * a tile painter for Paint, and data or object painters that are created, and switch the mode,
 * when a data grid or object layer is chosen. Mouse positions are clamped and turned into tile
 * coordinates, and each painter returns the tile rectangle it changed, which is scaled to screen
 * pixels and invalidated. Draw renders only the tiles under the clip rectangle: background,
 * layers, selection, grid, then the active painter.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Map_Creator.XNA;
using Map_Creator.MapInfo;
using Map_Creator.Painters;
using Map;
using Point = System.Drawing.Point;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

#endregion


namespace Map_Creator.MainForm.Controls
{
	using Map = Map_Creator.MapInfo.Map;

	public partial class MapPanel : GraphicsDeviceControl
	{
		/// <summary>
		/// A plain field, so changing it triggers no redraw by itself; the caller must invalidate.
		/// </summary>
		public bool IsDrawGrid;

		public event DrawModeChangedDelegate DrawModeChanged;

		private void OnDrawModeChanged()
		{
			// Copying to a local keeps the null check and the call on the same delegate even if a
			// subscriber detaches in between.
			var handler = DrawModeChanged;
			if (handler != null)
				handler(drawMode);
		}

		private DrawMode drawMode;

		public DrawMode DrawMode
		{
			get { return drawMode; }
			set
			{
				// DrawModeChanged fires on every assignment, even when the mode is unchanged.
				drawMode = value;
				OnDrawModeChanged();
			}
		}

		/// <summary>
		/// All four modes are preset as keys so painters[DrawMode] never throws for them; a null
		/// value means that mode has no painter and the mouse and draw handlers skip it.
		/// </summary>
		private readonly Dictionary<DrawMode, IPainter> painters = new Dictionary<DrawMode, IPainter>
		                                                           	{
		                                                           			{DrawMode.Data, null},
		                                                           			{DrawMode.Select, null},
		                                                           			{DrawMode.Paint, null}, 
																			{DrawMode.Object, null},
		                                                           	};
		/// <summary>
		/// Smallest nonzero wheel delta seen so far; a wheel delta divided by it gives the zoom
		/// step count, e.g. a device reporting 120 per notch makes a delta of 240 zoom by 2.
		/// </summary>
		private int minDelta = 1000;

		public MapPanel()
		{
			InitializeComponent();
			Map.ZoomedSizeChanged += Map_ZoomedSizeChanged;
			Map.SelectedMapChanged += Map_SelectedMapChanged;
			Map.SelectedLayerChanged += Map_SelectedLayerChanged;
			Map.SelectedDataGridChanged += Map_SelectedDataGridChanged;
			Map.SelectedObjectLayerChanged += Map_SelectedObjectLayerChanged;
		}

		private void Map_SelectedObjectLayerChanged(Map map)
		{
			// Events for maps other than the selected one are ignored.
			if (map != Map.SelectedMap) return;
			if (map.CurrentObjectLayer != null)
			{
				// Each new object layer gets a fresh painter and switches to Object mode; clearing
				// it falls back to Paint.
				painters[DrawMode.Object] = new ObjectPainter(map.CurrentObjectLayer);
				DrawMode = DrawMode.Object;
			}
			else
			{
				painters[DrawMode.Object] = null;
				DrawMode = DrawMode.Paint;
			}
			Invalidate();
		}

		private void Map_SelectedDataGridChanged(Map map)
		{
			if (map != Map.SelectedMap) return;
			if (map.CurrentDataGrid != null)
				{
					// The data painter also receives this control's Services.
					painters[DrawMode.Data] = new DataPainter(map.CurrentDataGrid, Services);
					DrawMode = DrawMode.Data;
				}
				else
				{
					painters[DrawMode.Data] = null;
					DrawMode = DrawMode.Paint;
				}
				Invalidate();
		}

		private void Map_SelectedLayerChanged(Map map)
		{
			if (map != Map.SelectedMap) return;
			// A layer change rebuilds the tile painter for the selected map.
			painters[DrawMode.Paint] = new TilePainter(Map.SelectedMap);
			Invalidate();
			// In Data mode with a data painter, a layer change also sets CurrentDataGrid to null
			// on the map that owns the painted grid.
			if (DrawMode == DrawMode.Data && painters[DrawMode.Data] != null)
				((DataPainter) painters[DrawMode.Data]).DataGrid.AssociatedMap.CurrentDataGrid = null;
		}

		private void Map_SelectedMapChanged(Map map)
		{
			if (map != null)
			{
				// The back buffer is sized in unzoomed pixels, e.g. a 20 by 15 grid of 32-pixel
				// tiles gives 640 by 480; the old buffer is disposed first so its device resources
				// are released before a new one is made.
				Point size = MathEx.ConvertToSystemPoint(map.GridSize);
				if (backBuffer != null)
				{
					backBuffer.Dispose();
					backBuffer = null;
				}
				backBuffer = new RenderTarget2D(GraphicsDevice,
												size.X*map.TileSize,
												size.Y*map.TileSize,
												false,
												SurfaceFormat.Color,
												DepthFormat.Depth24,
												0,
												RenderTargetUsage.PreserveContents);
				// In Select mode the map's own Selection object acts as the painter.
				painters[DrawMode.Select] = map.Selection;
				painters[DrawMode.Paint] = new TilePainter(map);
			}
			else if (backBuffer != null)
			{
				backBuffer.Dispose();
				backBuffer = null;
			}
			// Resizes the control for the new map, or to empty when no map is selected.
			Map_ZoomedSizeChanged(map);
		}

		private void Map_ZoomedSizeChanged(Map map)
		{
			// The control size is in zoomed pixels, e.g. 20 by 15 tiles at a zoomed size of 16
			// gives 320 by 240.
			if (map != null)
				Size = new Size(map.GridSize.X*map.ZoomedTileSize, map.GridSize.Y*map.ZoomedTileSize);
			else
				Size = Size.Empty;
			Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			IPainter painter = painters[DrawMode];
			if (painter != null)
			{
				Point point = e.Location;
				// Clamping keeps a drag past the edges on the border tile instead of a negative or
				// out-of-range tile; at zoomed size 16, x of -5 becomes tile 0.
				point.X = MathEx.Clamp(point.X, 0, Width - 1);
				point.Y = MathEx.Clamp(point.Y, 0, Height - 1);
				var tile = new Microsoft.Xna.Framework.Point(point.X / Map.SelectedMap.ZoomedTileSize, point.Y / Map.SelectedMap.ZoomedTileSize);
				// The painter returns the changed area in tiles; GetScreenSize scales it to
				// pixels, and Rectangle.Empty means nothing to redraw.
				Rectangle invalidatedArea = painter.OnMouseMove(tile, e.Button);
				if (invalidatedArea != Rectangle.Empty)
				{
					Invalidate(MathEx.ConvertToSystemRect(Map.SelectedMap.GetScreenSize(invalidatedArea)));
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Middle)
			{
				// Passes native minus zoomed tile size to ChangeZoom, e.g. 32 - 16 = 16; the
				// middle press then still reaches the painter below.
				Map.SelectedMap.ChangeZoom(Map.SelectedMap.TileSize - Map.SelectedMap.ZoomedTileSize);
			}
				
			IPainter painter = painters[DrawMode];
			if (painter != null)
			{	
				Point point = e.Location;
				point.X = MathEx.Clamp(point.X, 0, Width - 1);
				point.Y = MathEx.Clamp(point.Y, 0, Height - 1);
				var tile = new Microsoft.Xna.Framework.Point(point.X/Map.SelectedMap.ZoomedTileSize, point.Y/Map.SelectedMap.ZoomedTileSize);
				Rectangle invalidatedArea = painter.OnMouseDown(tile, e.Button);
				if (invalidatedArea != Rectangle.Empty)
				{
					Invalidate(MathEx.ConvertToSystemRect(Map.SelectedMap.GetScreenSize(invalidatedArea)));
				}
			}
		}

		protected override void Draw(PaintEventArgs e)
		{
			if (Map.SelectedMap == null) return;
			if (Map.SelectedMap.Sets == 0) return;
			xnaGraphics.Begin();
			System.Drawing.Rectangle clipRect = e.ClipRectangle;
			// Left and top round down and right and bottom round up, so partly covered tiles are
			// drawn: at zoomed size 16 a clip from x 20 to 50 gives columns 1 to 3.
			int topLeftX = clipRect.Left / Map.SelectedMap.ZoomedTileSize;
			int topLeftY = clipRect.Top / Map.SelectedMap.ZoomedTileSize;
			int bottomRightX = (int)Math.Ceiling((float)clipRect.Right / Map.SelectedMap.ZoomedTileSize);
			int bottomRightY = (int)Math.Ceiling((float)clipRect.Bottom / Map.SelectedMap.ZoomedTileSize);
			var tilesRect = new Rectangle(topLeftX, topLeftY, bottomRightX - topLeftX, bottomRightY - topLeftY);
			int tileSize = Map.SelectedMap.TileSize;
			// The same tile range in native TileSize pixels, the space every draw call here uses.
			var clipRectangle = new Rectangle(topLeftX*tileSize, topLeftY*tileSize, (bottomRightX - topLeftX)*tileSize, (bottomRightY - topLeftY)*tileSize);

			xnaGraphics.FillRectangle(clipRectangle, Microsoft.Xna.Framework.Color.FromNonPremultiplied(BackColor.R, BackColor.G, BackColor.B, BackColor.A));
			DrawTiles(new Point(topLeftX, topLeftY), new Point(bottomRightX, bottomRightY));
			// In Select mode the selection is the painter and is drawn below.
			if (DrawMode != DrawMode.Select)
			{
				Map.SelectedMap.Selection.OnDraw(xnaGraphics, tilesRect);
			}
			// The grid goes above tiles and selection but under the painter's overlay.
			DrawGrid(new Point(topLeftX, topLeftY), new Point(bottomRightX, bottomRightY));
			IPainter painter = painters[DrawMode];
			if (painter != null)
			{
				painter.OnDraw(xnaGraphics, tilesRect);
			}
			xnaGraphics.End();
		}

		private void DrawGrid(Point topLeft, Point bottomRight)
		{
			// Loops also stop at the grid size, since the clip range can reach past the map;
			// outlines are one pixel smaller than a tile so neighbours don't overlap.
			if (IsDrawGrid)
				for (int x = topLeft.X; x < bottomRight.X && x < Map.SelectedMap.GridSize.X; x++)
					for (int y = topLeft.Y; y < bottomRight.Y && y < Map.SelectedMap.GridSize.Y; y++)
						xnaGraphics.DrawRectangle( new Rectangle(x*Map.SelectedMap.TileSize, y*Map.SelectedMap.TileSize, Map.SelectedMap.TileSize - 1, Map.SelectedMap.TileSize - 1), Microsoft.Xna.Framework.Color.White*0.4f);
		}

		private void DrawTiles(Point topLeft, Point bottomRight)
		{
			int tileSize = Map.SelectedMap.TileSize;
			for (int level = 0; level < Map.SelectedMap.Levels; level++)
			{
				float levelMul = 1f;
				// Layers above the current one fade: with 4 levels and current level 1, level 3
				// gets (4 - 3 + 1) / 4 = 0.5, and a 50 percent opacity then makes it 0.25.
				if (level > Map.SelectedMap.CurrentLayer.Level)
				{
					levelMul = (float)(Map.SelectedMap.Levels - level + Map.SelectedMap.CurrentLayer.Level) / Map.SelectedMap.Levels;
				}
				levelMul *= (((float)Map.SelectedMap[level].opacity) / 100);
				Microsoft.Xna.Framework.Color color = Microsoft.Xna.Framework.Color.White * levelMul;
				for (int x = topLeft.X; x < bottomRight.X && x < Map.SelectedMap.GridSize.X; x++)
					for (int y = topLeft.Y; y < bottomRight.Y && y < Map.SelectedMap.GridSize.Y; y++)
					{
						// Null cells are empty and are skipped.
						global::Map.TileStruct thisTile = Map.SelectedMap[level][x, y];
						if (thisTile != null)
						    thisTile.DrawTile(xnaGraphics, Map.SelectedMap, new Rectangle(x * tileSize, y * tileSize, tileSize, tileSize),
						                      color);
					}
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			Parent.Focus();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			IPainter painter = painters[DrawMode];
			if (painter != null)
			{
				// Leave and up events carry no position; the changed area is invalidated as for
				// moves.
				Rectangle invalidatedArea = painter.OnMouseLeave();
				if (invalidatedArea != Rectangle.Empty)
				{
					Invalidate(MathEx.ConvertToSystemRect(Map.SelectedMap.GetScreenSize(invalidatedArea)));
				}
			}
		}


		protected override void OnMouseUp(MouseEventArgs e)
		{
			IPainter painter = painters[DrawMode];
			if (painter != null)
			{
				Rectangle invalidatedArea = painter.OnMouseUp();
				if (invalidatedArea != Rectangle.Empty)
				{
					Invalidate(MathEx.ConvertToSystemRect(Map.SelectedMap.GetScreenSize(invalidatedArea)));
				}
			}
		}

		/// <summary>
		/// OnMouseEnter gives the focus to the parent, and Mono sends the wheel to the focused
		/// control, not to the one under the mouse as Windows does: the parent's wheel zooms.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			if (Parent != null)
				Parent.MouseWheel += (sender, args) => OnMouseWheel(args);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Zero deltas are skipped so minDelta never becomes 0 and the division cannot fail; a
			// delta of -120 with minDelta 120 zooms by -1.
			int delta = Math.Abs(e.Delta);
			if (delta < minDelta && delta != 0)
				minDelta = delta;
			if (e.Delta != 0)
				Map.SelectedMap.ChangeZoom(e.Delta/minDelta);
		}
	}
}
