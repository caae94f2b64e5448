using System;
using System.ComponentModel;
using System.Windows.Forms;
using Map_Creator.Painters;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Map_Creator.MapInfo;
using Map_Creator.AnimatedTileEditor;
using Map_Creator.XNA;

namespace Map_Creator.MainForm.Controls
{
    using Map = Map_Creator.MapInfo.Map;

    /// <summary>
    /// The control that shows the currently selected tile set
    /// for the active map editing window.
    /// </summary>
    public class TilesPanel : GraphicsDeviceControl
    {
        public bool IsDrawGrid = true;
        public DataPainter DataPainter;
        private IContainer components;
        public TilesPanel()
        {
            InitializeComponent();

            // These are static events of TileSet, so every TilesPanel reacts to changes from any
            // map.
            TileSet.PrimaryTileSetChanged += TileSet_PrimaryTileSetChanged;
            TileSet.SelectedDataGridChanged += TileSet_SelectedDataGridChanged;
        }

        #region Drawing
        protected override void Draw(PaintEventArgs e)
        {
            if (Map.SelectedMap == null)
                return;
            if (Map.SelectedMap.CurrentTileSet == null)
                return;

            //Calculate clipping region
            var clipRect = e.ClipRectangle;

            var viewRect = new Rectangle(clipRect.X, e.ClipRectangle.Y, e.ClipRectangle.Width, e.ClipRectangle.Height);
            var mapRect = new Rectangle();

            // This converts the clipped pixel area into a tile range, using floor for the origin
            // and ceiling for the far edge. With 16-pixel tiles, a clip at X = 8 with width 40 gives
            // X = 0, width 3, covering tiles 0 to 2.
            mapRect.X = (int)Math.Floor((float)viewRect.X / Map.SelectedMap.TileSize);
            mapRect.Y = (int)Math.Floor((float)viewRect.Y / Map.SelectedMap.TileSize);
            mapRect.Width = (int)Math.Ceiling((float)viewRect.Right / Map.SelectedMap.TileSize) - mapRect.X;
            mapRect.Height = (int)Math.Ceiling((float)viewRect.Bottom / Map.SelectedMap.TileSize) - mapRect.Y;

            xnaGraphics.Begin();

            // The background is filled first so transparent areas of the tileset image show
            // BackColor.
            xnaGraphics.FillRectangle(viewRect,
                                                                Color.FromNonPremultiplied (BackColor.R, BackColor.G, BackColor.B,
                          BackColor.A));

            // The same rectangle serves as source and destination because the panel is sized to
            // the tileset image. Only the clipped part is copied, pixel for pixel.
            xnaGraphics.Draw(Map.SelectedMap.CurrentTileSet.TilesImage, viewRect, viewRect, Color.White);

            DrawGrid(mapRect.Location, new Point(mapRect.Right, mapRect.Bottom));

            //Render the selected tiles
            if (DataPainter != null)
                DataPainter.OnDraw(xnaGraphics, mapRect);
            else
                Map.SelectedMap.CurrentTileSet.Selection.OnDraw(xnaGraphics, mapRect);

            xnaGraphics.End();
        }

        /// <summary>
        /// Called when a new IDataGrid is being displayed in the TilesPanel.
        /// </summary>
        /// <param name="map">The map that is active.</param>
        void TileSet_SelectedDataGridChanged(Map map)
        {
            //If no IDataGrid is being viewed, then nullify the DataPainter
            if (map.CurrentTileSet.CurrentDataGrid == null)
                DataPainter = null;
            else
                DataPainter = new DataPainter(map.CurrentTileSet.CurrentDataGrid, Services);

            // Repainting makes the new painter's overlay replace the old one.
            Invalidate();
        }

        /// <summary>
        /// Called when the active TileSet is changed in the MapEditor.
        /// </summary>
        /// <param name="map">The map whose TileSet changed.</param>
        void TileSet_PrimaryTileSetChanged(Map map)
        {
            //Fix for data grids on other tileset not showing
            DataPainter = null;

            // Without a map or tileset, the panel collapses to zero size and the back buffer is
            // released; no new one is created.
            if (map == null || map.CurrentTileSet == null)
            {
                Size = System.Drawing.Size.Empty;

                if (backBuffer != null)
                {
                    backBuffer.Dispose();
                    backBuffer = null;
                }

                return;
            }

            TileSet set = map.CurrentTileSet;
            // The panel takes the size of the tileset image, which the one-to-one pixel copy in
            // Draw relies on.
            Size = new System.Drawing.Size(set.TilesImage.Width, set.TilesImage.Height);

            // The back buffer is sized to the control, so it is replaced whenever the tileset
            // changes.
            if (backBuffer != null)
            {
                backBuffer.Dispose();
                backBuffer = null;
            }

            //Create a RenderTarget2D with a Depth24 depth buffer
            backBuffer = new RenderTarget2D(GraphicsDevice, Size.Width,
                                     Size.Height, false, SurfaceFormat.Color,
                                     DepthFormat.Depth24, 0, RenderTargetUsage.PreserveContents);
        }

        /// <summary>
        /// Draws the grid of the TilesPanel.
        /// </summary>
        /// <param name="topLeft"></param>
        /// <param name="bottomRight"></param>
        private void DrawGrid(Point topLeft, Point bottomRight)
        {
            if (IsDrawGrid)
            {
                // The loops are also bounded by the tileset's size in tiles, so no grid is drawn
                // past the image edge when the clip area reaches beyond it.
                for (int x = topLeft.X;
                     x < bottomRight.X && x < Map.SelectedMap.CurrentTileSet.TilesSize.X; x++)
                {
                    for (int y = topLeft.Y;
                         y < bottomRight.Y && y < Map.SelectedMap.CurrentTileSet.TilesSize.Y; y++)
                    {
                        xnaGraphics.DrawRectangle(new Rectangle(x * Map.SelectedMap.TileSize,
                                                                y * Map.SelectedMap.TileSize, Map.SelectedMap.TileSize, Map.SelectedMap.TileSize),
                                                  Color.Multiply(Color.White, 0.4f));
                    }
                }
            }
        }
        #endregion

        #region Selection

        protected override void OnMouseDown(MouseEventArgs e)
        {
            //We only accept left clicks
            if (e.Button != MouseButtons.Left)
                return;

            System.Drawing.Point mousePosition = e.Location;

            // Clamping keeps the tile coordinate inside the panel.
            mousePosition.X = MathEx.Clamp(mousePosition.X, 0, Width - 1);
            mousePosition.Y = MathEx.Clamp(mousePosition.Y, 0, Height - 1);

            // This maps pixels to tiles: with 16-pixel tiles, X = 37 gives column 2.
            Point transformedPosition = new Point(mousePosition.X / Map.SelectedMap.TileSize,
                                                  mousePosition.Y / Map.SelectedMap.TileSize);

            Rectangle invalidate;

            //Call the editing functions of the IDataGrid or the TileSet
            if (DataPainter != null)
                invalidate = DataPainter.OnMouseDown(transformedPosition, e.Button);
            else
                invalidate = Map.SelectedMap.CurrentTileSet.Selection.OnMouseDown(transformedPosition, e.Button);

            // A default rectangle means nothing changed and nothing is repainted. Otherwise only
            // the returned tile area, passed through GetScreenSize, is invalidated.
            if (invalidate != default(Rectangle))
                Invalidate(MathEx.ConvertToSystemRect(Map.SelectedMap.CurrentTileSet.GetScreenSize(invalidate)));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            //only select tiles when we have the left button down
            if (e.Button != MouseButtons.Left)
                return;

            System.Drawing.Point mousePosition = e.Location;

            // A drag beyond the panel edge is clamped, so the selection stops at the border tile.
            mousePosition.X = MathEx.Clamp(mousePosition.X, 0, Width - 1);
            mousePosition.Y = MathEx.Clamp(mousePosition.Y, 0, Height - 1);

            Point transformedPosition = new Point(mousePosition.X / Map.SelectedMap.TileSize,
                                                  mousePosition.Y / Map.SelectedMap.TileSize);

            Rectangle invalidate;
            if (DataPainter != null)
                invalidate = DataPainter.OnMouseMove(transformedPosition, e.Button);
            else
                invalidate = Map.SelectedMap.CurrentTileSet.Selection.OnMouseMove(transformedPosition, e.Button);

            if (invalidate != default(Rectangle))
                Invalidate(MathEx.ConvertToSystemRect(Map.SelectedMap.CurrentTileSet.GetScreenSize(invalidate)));
        }
        #endregion

        /// <summary>
        /// Called when the mouse's focus is switched to the control, sets the focus
        /// to its parent.
        /// </summary>
        /// <param name="e">The event args</param>
        protected override void  OnMouseEnter(EventArgs e)
        {
            Parent.Focus();
            base.OnMouseEnter(e);
        }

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
            this.SuspendLayout();
            // 
            // TilesPanel
            // 
            this.Name = "TilesPanel";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
