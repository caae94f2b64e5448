/*
 * Draws a tile set's image at the origin and outlines one tile of it in red; a left click picks
 * the tile under the mouse. Initialize must run before GetSelectedTile, which indexes the set's
 * Tiles grid with the stored point, starting at (0, 0). Draw and OnMouseDown both turn pixels into
 * tile cells with the map's TileSize.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Map;
using Map_Creator.MapInfo;
using Map_Creator.XNA;

namespace Map_Creator.AnimatedTileEditor
{
    /// <summary>
    /// Shows a tile set's image; a left click selects the tile under the mouse, which the tile
    /// editors take through GetSelectedTile.
    /// </summary>
    public class TileSetControl : GraphicsDeviceControl
    {
        private TileSet tileSet;
        private Point selectedTile;

        public TileSetControl()
        {
        }

        public TileSetControl(IContainer container)
        {
            container.Add(this);
        }

        public void Initialize(TileSet set)
        {
            tileSet = set;
        }

        public TileStruct GetSelectedTile()
        {
            return tileSet.Tiles[selectedTile];
        }

        protected override void Draw(PaintEventArgs e)
        {
            GraphicsDevice.Clear(Color.FromNonPremultiplied(BackColor.R, BackColor.G, BackColor.B, BackColor.A));
            if (tileSet == null)
                return;

            int tileSize = tileSet.AssociatedMap.TileSize;
            xnaGraphics.Begin();
            xnaGraphics.Draw(tileSet.TilesImage, Vector2.Zero, Color.White);
            // The outline is tileSize - 1 wide and high, so with 32-pixel tiles tile (1, 2) spans
            // pixels 32 to 63 and 64 to 95 and stays inside its own cell.
            xnaGraphics.DrawRectangle(new Rectangle(selectedTile.X * tileSize, selectedTile.Y * tileSize, tileSize - 1, tileSize - 1), Color.Red);
            xnaGraphics.End();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && tileSet != null)
            {
                int tileSize = tileSet.AssociatedMap.TileSize;
                // Integer division gives the cell, such as x 70 with 32-pixel tiles giving column
                // 2; the clamp keeps clicks beyond the last tile on the last row or column.
                selectedTile = new Point(MathEx.Clamp(e.X / tileSize, 0, tileSet.TilesSize.X - 1),
                                         MathEx.Clamp(e.Y / tileSize, 0, tileSet.TilesSize.Y - 1));
                // Repaints so the red outline moves to the new tile.
                Invalidate();
            }
            base.OnMouseDown(e);
        }
    }
}
