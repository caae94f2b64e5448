/*
 * Paints the current tileset selection onto the current layer as a repeating stamp and previews it
 * under the mouse. A left press starts a TilePaintAction. Each move steps the stamp origin from
 * the last stamp toward the mouse in selection-sized jumps, paints through that action, and
 * returns the cell area to redraw. Mouse up hands the finished action to the main action handler,
 * and OnDraw shows the brush at the hovered cell. Positions and returned rectangles are in cells,
 * not pixels.
 */
using Map;
using Map_Creator.MapInfo;
using Map_Creator.RedoUndo;
using Map_Creator.RedoUndo.Actions;
using Map_Creator.XNA;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Map_Creator.Painters
{
    public class TilePainter : IPainter
    {
        /// <summary>
        /// Origin of the last stamp painted in the current stroke; later stamps are placed whole
        /// selection sizes away from it, so they line up with the first.
        /// </summary>
        Point previousPosition;
        /// <summary>
        /// Top-left cell of the brush preview; (-1,-1) means no cell is hovered and no preview is
        /// drawn.
        /// </summary>
        Point hoveredTile = new Point(-1, -1);

        MapInfo.Map associatedMap;
        TilePaintAction currentAction;

        public TilePainter(MapInfo.Map associatedMap)
        {
            this.associatedMap = associatedMap;
        }

        public Rectangle OnMouseDown(Point position, MouseButtons buttons)
        {
            if (buttons != MouseButtons.Left)
                return Rectangle.Empty;

            if (!MapInfo.Map.SelectedMapFullyInitialized())
                return Rectangle.Empty;

            TileSet tileSet = associatedMap.CurrentTileSet;

            Layer layer = associatedMap.CurrentLayer;

            // The destination list starts empty, so no snapshot is taken until a stamp is actually
            // painted.
            currentAction = new TilePaintAction(tileSet.SelectionSource, layer, tileSet.Selection.Rectangle, new List<Rectangle>());

            previousPosition = position;

            // Shifting right by exactly the selection width makes the first OnMouseMove step back
            // onto the cursor: with width 3 and a press at (4,6), this becomes (7,6), and the loop
            // paints at 7-3=4.
            previousPosition.X += associatedMap.CurrentTileSet.Selection.Rectangle.Width;
            //should be smaller amount, but this allows the mouse down event to do the initial painting,
            //and also forces a redraw, fixing probably framerate problems while having to wait on load

            return OnMouseMove(position, buttons);
        }

        public Rectangle OnMouseMove(Point position, MouseButtons buttons)
        {
            if (!MapInfo.Map.SelectedMapFullyInitialized())
                return Rectangle.Empty;

            Point previousHoveredTile = hoveredTile;
            hoveredTile = position;

            Rectangle rectToDraw = Rectangle.Empty;

            // When the hover moves, both the old and new brush footprints are redrawn, which
            // erases the old preview.
            if (previousHoveredTile != hoveredTile)
            {
                rectToDraw = new Rectangle(previousHoveredTile.X, previousHoveredTile.Y, MapInfo.Map.SelectedMap.CurrentTileSet.Selection.Rectangle.Width, MapInfo.Map.SelectedMap.CurrentTileSet.Selection.Rectangle.Height);
                rectToDraw = MathEx.JoinRectangles(rectToDraw, new Rectangle(hoveredTile.X, hoveredTile.Y, MapInfo.Map.SelectedMap.CurrentTileSet.Selection.Rectangle.Width, MapInfo.Map.SelectedMap.CurrentTileSet.Selection.Rectangle.Height));
            }

            if (buttons != MouseButtons.Left)
                return rectToDraw;

            // Each pass moves the origin one selection size, X before Y, until the cursor is
            // within one selection of it. With a 2x2 selection, origin (5,5) and cursor (10,5),
            // stamps go to (7,5) and (9,5), then 10-9=1 ends the loop.
            bool keepGoing = true;
            while (keepGoing)
            {
                keepGoing = false;

                Rectangle tileSetSelection = associatedMap.CurrentTileSet.Selection.Rectangle;
                Point point = new Point();

                if (System.Math.Abs(position.X - previousPosition.X) >= tileSetSelection.Width)
                {
                    keepGoing = true;

                    point.Y = previousPosition.Y;
                    if (position.X > previousPosition.X)
                        point.X = previousPosition.X + tileSetSelection.Width;
                    else
                        point.X = previousPosition.X - tileSetSelection.Width;
                }
                else if (System.Math.Abs(position.Y - previousPosition.Y) >= tileSetSelection.Height)
                {
                    keepGoing = true;

                    point.X = previousPosition.X;
                    if (position.Y > previousPosition.Y)
                        point.Y = previousPosition.Y + tileSetSelection.Height;
                    else
                        point.Y = previousPosition.Y - tileSetSelection.Height;
                }

                if (keepGoing)
                {
                    previousPosition = point;

                    Layer layer = associatedMap.CurrentLayer;

                    // The stamp is cut at the layer's right and bottom edges: with layer width 10,
                    // point.X 9 and selection width 2, the width becomes 10-9=1.
                    Rectangle destRect = new Rectangle(point.X, point.Y, MathEx.Clamp(point.X + tileSetSelection.Width, 0, layer.data.Size.X) - point.X, MathEx.Clamp(point.Y + tileSetSelection.Height, 0, layer.data.Size.Y) - point.Y);

                    // A rectangle already painted in this stroke is skipped by the action, so
                    // doubling back over it changes nothing.
                    currentAction.AddSingleDestAndExecute(destRect);

                    // The redraw area reaches one cell left of and above the stamp and is clamped
                    // to the grid.
                    rectToDraw = MathEx.JoinRectangles(rectToDraw, new Rectangle(MathEx.Clamp(point.X - 1, 0, associatedMap.GridSize.X), MathEx.Clamp(point.Y - 1, 0, associatedMap.GridSize.Y), MathEx.Clamp(tileSetSelection.Width + 1, 0, associatedMap.GridSize.X - point.X + 1), MathEx.Clamp(tileSetSelection.Height + 1, 0, associatedMap.GridSize.Y - point.Y + 1)));
                }
            }

            return rectToDraw;
        }

        public Rectangle OnMouseLeave()
        {
            Point previousTile = hoveredTile;
            if (previousTile != new Point(-1, -1))
            {
                hoveredTile = new Point(-1, -1);
                // The old preview footprint is returned so that it gets erased.
                return new Rectangle(previousTile.X, previousTile.Y, associatedMap.CurrentTileSet.Selection.Rectangle.Width, associatedMap.CurrentTileSet.Selection.Rectangle.Height);
            }

            return Rectangle.Empty;
        }

        public Rectangle OnMouseUp()
        {
            // The finished stroke is recorded once, only after a paint actually started. Its tiles
            // were already applied during the drag.
            if (currentAction != null)
                ActionHandler.MainActionHandler.AddAction(currentAction);
            currentAction = null;

            return Rectangle.Empty;
        }

        //draws the brush
        public void OnDraw(XnaGraphics xnaGraphics, Rectangle destination)
        {
            if (!MapInfo.Map.SelectedMapFullyInitialized())
                return;

            if (hoveredTile != new Point(-1, -1))
            {
                Rectangle selection = associatedMap.CurrentTileSet.Selection.Rectangle;
                TileSet tileSet = associatedMap.CurrentTileSet;
                int size = MapInfo.Map.SelectedMap.TileSize;
                // White scaled by 0.5 in every channel, alpha included, so the preview draws at
                // about half strength.
                Color color = Color.Multiply(Color.White, 0.5f);

                // The loops stop at the grid's right and bottom edges. Each cell reads the
                // matching offset inside the tileset selection, and empty source cells are left
                // undrawn.
                for (int x = hoveredTile.X; x < hoveredTile.X + selection.Width && x < associatedMap.GridSize.X; x++)
                {
                    for (int y = hoveredTile.Y; y < hoveredTile.Y + selection.Height && y < associatedMap.GridSize.Y; y++)
                    {
                        Point point = new Point(selection.Location.X + (x - hoveredTile.X), selection.Location.Y + (y - hoveredTile.Y));
                        TileStruct tile = tileSet.SelectionSource[point.X, point.Y];
                        if (tile != null)
                            tile.DrawTile(xnaGraphics, MapInfo.Map.SelectedMap, new Rectangle(x * size, y * size, size, size), color);
                    }
                }
            }
        }
    }
}
