/*
 * Shows the grid of defined auto tiles for the selected map's current tile set inside a WinForms
 * control drawn with XNA, one TileSize square per tile, and lets the user select and edit those
 * tiles. When the primary tile set changes, the control resizes to fit the whole grid and rebuilds
 * its back buffer. Draw repaints only the tiles in the invalidated clip, then the optional grid,
 * then the tile set's selection. Left-button presses and drags are turned into tile coordinates
 * for the selection object, which returns the tile rectangle to repaint. A double click opens the
 * auto tile editor and, on OK, runs its result as an AutoTileChange through the main action
 * handler.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Map;
using Map_Creator.MapInfo;
using Map_Creator.RedoUndo.Actions;
using Map_Creator.XNA;
using Map_Creator.AutoTileEditor;

using Point = Microsoft.Xna.Framework.Point;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace Map_Creator.MainForm.Controls
{
    /// <summary>
    /// DefinedTiles and EditTile are virtual, so a subclass can show and edit a different grid
    /// while reusing the drawing and mouse handling.
    /// </summary>
    public class AutoTilesPanel : GraphicsDeviceControl
    {
        #region Fields

        /// <summary>
        /// Stays null unless designer components are added; Dispose only disposes it when it is
        /// set.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // has grid
        public bool IsDrawGrid = true;

        #endregion

        #region Main

        public AutoTilesPanel()
        {
            InitializeComponent();

            // The event is static on TileSet, so this panel is told of every primary tile set
            // change, whichever map raises it.
            TileSet.PrimaryTileSetChanged += new Map_Creator.MapInfo.MapChangedDelegate(TileSet_PrimaryTileSetChanged);
        }

        private void TileSet_PrimaryTileSetChanged(Map_Creator.MapInfo.Map map)
        {
            // clear?
            if (map == null || map.CurrentTileSet == null)
            {
                // With no map or tile set, the control collapses to zero size and drops its
                // buffer, leaving nothing to draw or click.
                this.Size = System.Drawing.Size.Empty;

                // dispose
                if (backBuffer != null)
                {
                    backBuffer.Dispose();
                    backBuffer = null;
                }
                return;
            }

            // current tile set
            TileSet set = map.CurrentTileSet;

            // display the whole tileset
            this.Size = new System.Drawing.Size(DefinedTiles(set).Size.X * map.TileSize,
                                    DefinedTiles(set).Size.Y * map.TileSize);

            // dispose
            if (backBuffer != null)
            {
                // The old buffer matches the previous size, so it is freed before a new one is
                // made. For example, an 8 by 16 grid at TileSize 32 gives a 256 by 512 control and
                // render target.
                backBuffer.Dispose();
                backBuffer = null;
            }

            // re-create
            backBuffer = new RenderTarget2D(GraphicsDevice, this.Size.Width, this.Size.Height, false,
                        SurfaceFormat.Color, DepthFormat.Depth24, 0, RenderTargetUsage.PreserveContents);
        }

        protected override void Draw(PaintEventArgs e)
        {
            // Every step below reads Map.SelectedMap, so drawing stops early until a map with a
            // tile set is selected.
            if (Map_Creator.MapInfo.Map.SelectedMap == null)
                return;

            if (Map_Creator.MapInfo.Map.SelectedMap.CurrentTileSet == null)
                return;

            // get rectangles we are going to draw in
            int left = e.ClipRectangle.Left / MapInfo.Map.SelectedMap.TileSize;
            // The clip is converted to tile units. Left and top round down, and right and bottom
            // round up, so partly covered tiles are included. With TileSize 32 and a clip from x
            // 40 to 100, left is 1 and right is ceil(3.125) = 4.
            int top = e.ClipRectangle.Top / MapInfo.Map.SelectedMap.TileSize;
            int right = (int)Math.Ceiling((float)e.ClipRectangle.Right / MapInfo.Map.SelectedMap.TileSize);
            int bottom = (int)Math.Ceiling((float)e.ClipRectangle.Bottom / MapInfo.Map.SelectedMap.TileSize);

            // tile coordinates
            Microsoft.Xna.Framework.Rectangle tilesRect = new Microsoft.Xna.Framework.Rectangle(left, top, right - left, bottom - top);

            // real screen coordinates
            int tileSize = MapInfo.Map.SelectedMap.TileSize;
            // The clip is snapped out to whole tiles in pixels; the example above gives x 32 to
            // 128.
            Microsoft.Xna.Framework.Rectangle screenClip = new Microsoft.Xna.Framework.Rectangle(left * tileSize, top * tileSize, (right - left) * tileSize, (bottom - top) * tileSize);

            xnaGraphics.Begin();
            // The background is cleared first so empty cells don't keep stale pixels. The WinForms
            // BackColor is converted to an XNA colour.
            xnaGraphics.FillRectangle(screenClip, Microsoft.Xna.Framework.Color.FromNonPremultiplied(
                BackColor.R, BackColor.G, BackColor.B, BackColor.A));

            // draw map/layers
            DrawTiles(new Point(left, top), new Point(right, bottom));

            // draw grid
            DrawGrid(new Point(left, top), new Point(right, bottom));

            // draw selection
            MapInfo.Map.SelectedMap.CurrentTileSet.Selection.OnDraw(xnaGraphics, tilesRect);

            // Tiles, then grid, then selection: this order keeps the selection drawn on top.
            xnaGraphics.End();
        }

        // optimize by drawing only what we need
        private void DrawTiles(Point topLeft, Point bottomRight)
        {
            // In tile units. Contains excludes the right and bottom edges, so a tile is drawn when
            // left <= x < right.
            Rectangle clip = new Rectangle(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
            int tileSize = MapInfo.Map.SelectedMap.TileSize;
            TileSet set = MapInfo.Map.SelectedMap.CurrentTileSet;

            // Each cell of the whole grid is checked against the clip, so the loop cost follows
            // the grid size, not the clip size.
            for (int x = 0; x < DefinedTiles(set).Size.X; x++)
            {
                for (int y = 0; y < DefinedTiles(set).Size.Y; y++)
                {
                    Map.TileStruct tile = DefinedTiles(set)[x, y];

                    // Empty cells are skipped and show the background.
                    if (tile == null)
                        continue;

                    // draw?
                    if (clip.Contains(x, y))
                        tile.DrawTile(xnaGraphics, MapInfo.Map.SelectedMap, new Rectangle(
                               x * tileSize,
                               y * tileSize,
                               tileSize,
                               tileSize), Microsoft.Xna.Framework.Color.White);
                }
            }
        }

        // optimize by drawing only what we need
        private void DrawGrid(Point topLeft, Point bottomRight)
        {
            // should we draw?
            if (IsDrawGrid)
            {
                // Bounded by both the clip and the tile set's TilesSize. Multiplying White by 0.4
                // scales all four channels, which gives a faint outline.
                for (int x = topLeft.X; (x < bottomRight.X) && (x < MapInfo.Map.SelectedMap.CurrentTileSet.TilesSize.X); x++)
                    for (int y = topLeft.Y; (y < bottomRight.Y) && (y < MapInfo.Map.SelectedMap.CurrentTileSet.TilesSize.Y); y++)
                        xnaGraphics.DrawRectangle(new Rectangle(x * MapInfo.Map.SelectedMap.TileSize,
                                                                y * MapInfo.Map.SelectedMap.TileSize,
                                                                MapInfo.Map.SelectedMap.TileSize,
                                                                MapInfo.Map.SelectedMap.TileSize),
                        Microsoft.Xna.Framework.Color.Multiply(Microsoft.Xna.Framework.Color.White, 0.4f));
            }
        }

        #endregion

        #region Mouse Events

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button selects; other buttons are ignored.
            if (e.Button != MouseButtons.Left)
                return;

            // get tile mouse is atm
            System.Drawing.Point pos = e.Location;
            // Clamping keeps drags outside the control on a valid tile. With width 256 and
            // TileSize 32, x 300 becomes 255 and tile 7, and negative x becomes tile 0.
            pos.X = MathEx.Clamp(pos.X, 0, this.Width - 1);
            pos.Y = MathEx.Clamp(pos.Y, 0, this.Height - 1);
            // Integer division maps a pixel to the tile that contains it.
            Point tileLocation = new Point(pos.X / MapInfo.Map.SelectedMap.TileSize, pos.Y / MapInfo.Map.SelectedMap.TileSize);

            // fire off selection handler
            Rectangle edit = MapInfo.Map.SelectedMap.CurrentTileSet.Selection.OnMouseDown(tileLocation, e.Button);

            // redraw if needs to be redrawn
            if (edit != Rectangle.Empty)
                Invalidate(MathEx.ConvertToSystemRect(MapInfo.Map.SelectedMap.CurrentTileSet.GetScreenSize(edit)));
        }

        /// <summary>
        /// Runs only while the left button is held, so it extends the selection started in
        /// OnMouseDown.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            // get tile mouse is atm
            System.Drawing.Point pos = e.Location;
            pos.X = MathEx.Clamp(pos.X, 0, this.Width - 1);
            pos.Y = MathEx.Clamp(pos.Y, 0, this.Height - 1);
            Point tileLocation = new Point(pos.X / MapInfo.Map.SelectedMap.TileSize, pos.Y / MapInfo.Map.SelectedMap.TileSize);

            // fire off selection handler
            Rectangle edit = MapInfo.Map.SelectedMap.CurrentTileSet.Selection.OnMouseMove(tileLocation, e.Button);

            // redraw if needs to be redrawn
            if (edit != Rectangle.Empty)
                Invalidate(MathEx.ConvertToSystemRect(MapInfo.Map.SelectedMap.CurrentTileSet.GetScreenSize(edit)));
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Focus moves to the parent container whenever the pointer enters this panel.
            Parent.Focus();
            base.OnMouseEnter(e);
        }

        #endregion

        /// <summary>
        /// Hooked up in InitializeComponent rather than by overriding OnMouseDoubleClick.
        /// </summary>
        private void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            // get tile mouse is atm
            System.Drawing.Point pos = e.Location;
            pos.X = MathEx.Clamp(pos.X, 0, this.Width - 1);
            pos.Y = MathEx.Clamp(pos.Y, 0, this.Height - 1);
            Point tileLocation = new Point(pos.X / MapInfo.Map.SelectedMap.TileSize, pos.Y / MapInfo.Map.SelectedMap.TileSize);

            EditTile(MapInfo.Map.SelectedMap.CurrentTileSet, tileLocation);
        }

        /// <summary>
        /// The grid of defined tiles that this panel shows.
        /// </summary>
        protected virtual TileStructGrid DefinedTiles(TileSet set)
        {
            return set.DefinedAutoTiles;
        }

        /// <summary>
        /// Opens the editor for the defined tile at tileLocation and records its result.
        /// </summary>
        protected virtual void EditTile(TileSet set, Point tileLocation)
        {
            // Stays null when the cell is empty or holds neither AutoTile4 nor AutoTile5, so the
            // editor then opens without starting data.
            AutoTileData data = null;

            // get tile
            TileStruct tile = set.DefinedAutoTiles[tileLocation.X, tileLocation.Y];

            // what type?
            if (tile != null)
            {
                // autotile 4
                if (tile.Type == TileType.AutoTile4)
                    data = new AutoTileData(AutoTileType.AutoTile4, ((AutoTile4)tile).AutoData.Tiles);

                // autotile 5
                else if (tile.Type == TileType.AutoTile5)
                    data = new AutoTileData(AutoTileType.AutoTile5, ((AutoTile5)tile).AutoData.Tiles);
            }

            // show the editor
            AutoTile5Editor editor = new AutoTile5Editor(set, data);
            // Modal: the code below runs only after the editor closes.
            DialogResult result = editor.ShowDialog();

            // was an action taken?
            if (result == DialogResult.OK)
            {
                // Only an OK result makes an action; the whole control is then invalidated, not
                // just the edited cell.
                ActionHandler.MainActionHandler.AddActionAndExecute(new AutoTileChange(editor.TileResult, set, tileLocation));

                // redraw
                Invalidate();
            }
            // Disposed on every result, after TileResult has been read.
            editor.Dispose();
        }

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The designer container is only freed on an explicit dispose, not from a
                // finalizer.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only wires the double-click handler; size is set later from the tile set.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AutoTilesPanel
            // 
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDoubleClick);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
