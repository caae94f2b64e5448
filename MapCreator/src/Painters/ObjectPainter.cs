/*
 * Lets the user select and edit objects on an object layer one cell at a time. A click on a new
 * cell moves the selection and returns the cell area that must be redrawn. A click on the already
 * selected cell opens an ObjectEditor on that cell's data and stores the edited data back only
 * when the dialog ends with OK. OnDraw outlines the selected cell in blue while it lies inside the
 * area being drawn, and the move, leave and up handlers request no redraw.
 */
using Map_Creator.MapInfo;
using Map_Creator.XNA;
using Microsoft.Xna.Framework;
using System;
using System.Windows.Forms;

namespace Map_Creator.Painters
{
    class ObjectPainter : IPainter
    {
        public ObjectLayer Layer;

        /// <summary>
        /// (-1,-1) means no cell is selected, and OnDraw draws nothing in that state.
        /// </summary>
        Point selectedObject = new Point(-1, -1);

        public ObjectPainter(ObjectLayer layer)
        {
            Layer = layer;
        }

        public Rectangle OnMouseDown(Point position, MouseButtons buttons)
        {
            if (selectedObject == position)
            {
                ObjectEditor objectEditor = new ObjectEditor(Layer.Data[position.X, position.Y]);
                objectEditor.ShowDialog();
                if (objectEditor.DialogResult == DialogResult.OK)
                {
                    Layer.Data[position.X, position.Y] = objectEditor.Data;
                }
                objectEditor.Dispose();

                // The selection did not move, so no area is returned, even when the editor changed
                // the data.
                return Rectangle.Empty;
            }
            else
            {
                Point oldSelectedObject = selectedObject;

                selectedObject = position;

                // The redraw area covers both the old and the new selection. For example, old (2,3)
                // and new (5,1) give (2,1,4,3).
                int smallX = Math.Min(oldSelectedObject.X, position.X);
                int smallY = Math.Min(oldSelectedObject.Y, position.Y);
                // On the first click the old point is (-1,-1), so clicking (2,3) yields
                // (-1,-1,4,5), one cell past the top-left edge.
                int maxX = Math.Max(oldSelectedObject.X, position.X) + 1;
                int maxY = Math.Max(oldSelectedObject.Y, position.Y) + 1;

                return new Rectangle(smallX, smallY, maxX - smallX, maxY - smallY);
            }
        }

        public Rectangle OnMouseMove(Point position, MouseButtons buttons)
        {
            return Rectangle.Empty;
        }

        public Rectangle OnMouseLeave()
        {
            return Rectangle.Empty;
        }

        public Rectangle OnMouseUp()
        {
            return Rectangle.Empty;
        }

        public void OnDraw(XnaGraphics xnaGraphics, Rectangle destination)
        {
            if (selectedObject == new Point(-1, -1))
                return;

            if (destination.Contains(selectedObject))
            {
                int size = Layer.AssociatedMap.TileSize;
                xnaGraphics.DrawRectangle(new Rectangle(selectedObject.X * size, selectedObject.Y * size, size, size), Color.Blue);
            }
        }
    }
}
