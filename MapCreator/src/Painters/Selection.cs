/*
 * Tracks a rectangular tile selection dragged with the left mouse button, and for each mouse event
 * returns the tile-space area that needs repainting. OnMouseDown anchors the drag, OnMouseMove
 * grows the selection from that anchor, and OnDraw outlines it in pixels.
 */
using System;
using System.Windows.Forms;
using Map_Creator.XNA;
using Microsoft.Xna.Framework;

namespace Map_Creator.Painters
{
    public class Selection : IPainter
    {
        /// <summary>
        /// Tile where the drag began; every later move keeps it inside the selection.
        /// </summary>
        private Point _origin;
        private Point _topLeft;
        /// <summary>
        /// Exclusive corner, one past the last selected tile on each axis, so size is the plain
        /// difference.
        /// </summary>
        private Point _bottomRight;
        private Point _previousPosition;
        private Point _size;
        private readonly int _tileSize;

        public Selection(int tileSize, Point size = new Point())
        {
            _size = size;
            _tileSize = tileSize;
        }

        public Rectangle Rectangle { get { return new Rectangle(_topLeft.X, _topLeft.Y, _size.X, _size.Y); } }

        private void CalculateSize()
        {
            _size = new Point(_bottomRight.X - _topLeft.X, _bottomRight.Y - _topLeft.Y);
        }

        public Rectangle OnMouseDown(Point position, MouseButtons buttons)
        {
            if (buttons != MouseButtons.Left) return new Rectangle();
            var previousTopLeft = _topLeft;
            var previousBottomRight = _bottomRight;
            _origin = new Point(position.X, position.Y);
            _topLeft = _origin;
            _bottomRight = new Point(_topLeft.X + 1, _topLeft.Y + 1);
            _previousPosition = _origin;
            _size = new Point(1, 1);
            // Covers both old and new selections so the old outline gets erased; old (2,2)-(5,5)
            // and a click at (7,1) give (2,1) with width 6, height 4.
            var newTopLeft = new Point(Math.Min(_topLeft.X, previousTopLeft.X), Math.Min(_topLeft.Y, previousTopLeft.Y));
            var newBottomRight = new Point(Math.Max(_bottomRight.X, previousBottomRight.X), Math.Max(_bottomRight.Y, previousBottomRight.Y));
            return new Rectangle(newTopLeft.X, newTopLeft.Y, newBottomRight.X - newTopLeft.X, newBottomRight.Y - newTopLeft.Y);
        }

        public Rectangle OnMouseMove(Point position, MouseButtons buttons)
        {
            if (buttons != MouseButtons.Left) return new Rectangle();
            // Moving within the same tile changes nothing, so no repaint is requested.
            if (position == _previousPosition) return new Rectangle();
            Point previousTopLeft = _topLeft;
            Point previousSize = _size;
            _previousPosition = position;
            _topLeft.X = Math.Min(_origin.X, position.X);
            _topLeft.Y = Math.Min(_origin.Y, position.Y);
            // Dragging from (3,3) to (1,4) gives top-left (1,3) and size 3x2.
            _bottomRight.X = Math.Max(_origin.X, position.X) + 1;
            _bottomRight.Y = Math.Max(_origin.Y, position.Y) + 1;
            CalculateSize();
            // Joining old and new lets the caller repaint area the selection shrank away from.
            return MathEx.JoinRectangles(new Rectangle(previousTopLeft.X, previousTopLeft.Y, previousSize.X, previousSize.Y), Rectangle);
        }

        public Rectangle OnMouseLeave()
        {
            return new Rectangle();
        }

        public Rectangle OnMouseUp()
        {
            return Rectangle.Empty;
        }

        public void OnDraw(XnaGraphics xnaGraphics, Rectangle destination)
        {
            var realRectangle = new Rectangle(_topLeft.X * _tileSize, _topLeft.Y * _tileSize, _size.X * _tileSize, _size.Y * _tileSize);
            // Makes the outline end on the last pixel of the last tile rather than one past it.
            realRectangle.Width--; realRectangle.Height--;
            xnaGraphics.DrawRectangle(realRectangle, Color.Red);
        }
    }
}
