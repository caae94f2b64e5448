using System;
using System.Drawing;
using xnaRectangle = Microsoft.Xna.Framework.Rectangle;

using Microsoft.Xna.Framework;


namespace Map_Creator
{
    public static class MathEx
    {
        /// <summary>
        /// Assumes min &lt;= max; otherwise a value below min returns min even though it exceeds
        /// max.
        /// </summary>
        public static int Clamp(int value, int min, int max)
        {
            if (value < min) return min;
            if (value > max) return max;
            return value;
        }

        /// <summary>
        /// Joins two rectangles into one. The new rectangle passes both the source passed rectangles.
        /// </summary>
        /// <param name="a">First rectangle to join.</param>
        /// <param name="b">Second rectangle to join.</param>
        /// <returns>A rectangle that passes both source rectangles.</returns>
        public static System.Drawing.Rectangle JoinRectangles(System.Drawing.Rectangle a, System.Drawing.Rectangle b)
        {
            // Bounding box of both rectangles, e.g. (0,0,2,2) and (5,5,1,1) give (0,0,6,6). An
            // empty rectangle still counts as its corner, so it can stretch the result.
            int left = Math.Min(a.Left, b.Left);
            int top = Math.Min(a.Top, b.Top);

            int right = Math.Max(a.Right, b.Right);
            int bottom = Math.Max(a.Bottom, b.Bottom);

            return System.Drawing.Rectangle.FromLTRB(left, top, right, bottom);
        }

        /// <summary>
        /// Joins two rectangles into one. The new rectangle passes both the source passed rectangles.
        /// </summary>
        /// <param name="a">First rectangle to join.</param>
        /// <param name="b">Second rectangle to join.</param>
        /// <returns>A rectangle that passes both source rectangles.</returns>
        public static Microsoft.Xna.Framework.Rectangle JoinRectangles(Microsoft.Xna.Framework.Rectangle a, Microsoft.Xna.Framework.Rectangle b)
        {
            int left = Math.Min(a.Left, b.Left);
            int top = Math.Min(a.Top, b.Top);

            int right = Math.Max(a.Right, b.Right);
            int bottom = Math.Max(a.Bottom, b.Bottom);

            // The XNA rectangle has no FromLTRB, so width and height are derived from the edges.
            return new Microsoft.Xna.Framework.Rectangle(left, top, right - left, bottom - top);
        }

        public static System.Drawing.Rectangle ConvertToSystemRect(xnaRectangle rectangle)
        {
            return new System.Drawing.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        public static System.Drawing.Point ConvertToSystemPoint(Microsoft.Xna.Framework.Point point)
        {
            return new System.Drawing.Point(point.X, point.Y);
        }
    }
}
