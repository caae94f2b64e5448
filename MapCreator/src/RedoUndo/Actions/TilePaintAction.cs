/*
 * Records a paint of a source rectangle, repeated to fill one or more destination rectangles on a
 * layer, and undoes it from snapshots. Each destination is copied before it is painted and kept
 * under its rectangle as key. Do repaints every recorded rectangle, and Undo pastes the copies
 * back. The layer is found by its ID each time.
 */
using Map;
using Map_Creator.MapInfo;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Linq;


namespace Map_Creator.RedoUndo.Actions
{
    class TilePaintAction : IAction
    {
        TileStructGrid sourceGrid;
        int destLayerID;
        Rectangle sourceRect;

        /// <summary>
        /// Keys are destination rectangles, so each rectangle holds one snapshot, taken before its
        /// first paint.
        /// </summary>
        Dictionary<Rectangle, CopyGrid> destRectOldGrid;

        public TilePaintAction(TileStructGrid sourceGrid, Layer destLayer, Rectangle sourceRect, List<Rectangle> destRects)
        {
            this.sourceGrid = sourceGrid;
            this.destLayerID = destLayer.ID;
            this.sourceRect = sourceRect;

            destRectOldGrid = new Dictionary<Rectangle, CopyGrid>();

            // The constructors only take snapshots; nothing is painted until Do or
            // AddSingleDestAndExecute runs.
            foreach (Rectangle rect in destRects)
                destRectOldGrid.Add(rect, CopyGrid.Copy(destLayer.data, rect));
        }

        public TilePaintAction(TileStructGrid sourceGrid, Layer destLayer, Rectangle sourceRect, Rectangle destRect) : this(sourceGrid, destLayer, sourceRect, new List<Rectangle>() { destRect })
        {}

        /// <summary>
        /// Without a source rectangle, the whole source grid is used.
        /// </summary>
        public TilePaintAction(TileStructGrid sourceGrid, Layer destLayer, List<Rectangle> destRects) : this(sourceGrid, destLayer, new Rectangle(0, 0, sourceGrid.Size.X, sourceGrid.Size.Y), destRects)
        {}

        public TilePaintAction(TileStructGrid sourceGrid, Layer destLayer, Rectangle destRect) : this(sourceGrid, destLayer, new List<Rectangle>() { destRect })
        {}

        public void AddSingleDestAndExecute(Rectangle destRect)
        {
            TileStructGrid destGrid = ((Layer)Map.BaseObject.Objects[destLayerID]).data;

            // A rectangle already recorded is neither copied again nor repainted, which keeps its
            // pre-paint snapshot.
            if (destRectOldGrid.ContainsKey(destRect))
                return;

            destRectOldGrid.Add(destRect, CopyGrid.Copy(destGrid, destRect));

            PaintTiles(destGrid, destRect);
        }

        public void Do()
        {
            TileStructGrid destGrid = ((Layer)BaseObject.Objects[destLayerID]).data;

            foreach(KeyValuePair<Rectangle,CopyGrid> pair in destRectOldGrid)
                PaintTiles(destGrid, pair.Key);
        }

        private void PaintTiles(TileStructGrid destGrid, Rectangle destRect)
        {
            for (int x = 0; x < destRect.Width; x++)
            {
                for (int y = 0; y < destRect.Height; y++)
                {
                    // The source repeats across the destination: with source rectangle (4,0,2,2)
                    // and a destination 5 wide, the columns read source x 4, 5, 4, 5, 4.
                    TileStruct tile = sourceGrid[x % sourceRect.Width + sourceRect.X, y % sourceRect.Height + sourceRect.Y];

                    Point destPoint = new Point(destRect.Left + x, destRect.Top + y);

                    destGrid[destPoint.X, destPoint.Y] = tile;

                    // Each placed non-null tile gets UpdateValue with the grid and its position;
                    // empty source cells just set the destination cell to null.
                    if (tile != null)
                        tile.UpdateValue(destGrid, destPoint, true);
                }
            }
        }

        public void Undo()
        {
            TileStructGrid destGrid = ((Layer)BaseObject.Objects[destLayerID]).data;

            // Snapshots are pasted back in reverse paint order, so where rectangles overlap the
            // first snapshot, taken before any paint, is the one left.
            foreach (KeyValuePair<Rectangle, CopyGrid> pair in destRectOldGrid.Reverse())
                pair.Value.Paste(destGrid, pair.Key);
        }

        public string GetDescription()
        {
            return "Paint Lots Of Tiles... I Think";
        }

        public string GetName()
        {
            return "Paint Tiles";
        }
    }
}
