/*
 * Extends SpriteBatch with line and rectangle drawing by stretching, rotating and tinting a single
 * white pixel; as with any SpriteBatch draw, the calls belong between Begin and End.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Map_Creator.XNA
{
    public class XnaGraphics : SpriteBatch
    {
        private Texture2D WhiteTexture;

        public XnaGraphics(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            WhiteTexture = new Texture2D(GraphicsDevice, 1, 1);
            WhiteTexture.SetData(new Color[] { Color.White });
        }

        public void DrawLine(Vector2 start, Vector2 end, Color color)
        {
            // calculate the distance between the two vectors
            float length = (end - start).Length();

            // calculate the angle of the line from start to end
            float angle = (float)System.Math.Atan2(end.Y - start.Y, end.X - start.X);
            Draw(WhiteTexture, start, null, color, angle, Vector2.Zero, new Vector2(length, 1), SpriteEffects.None, 0);
        }

        public void DrawRectangle(Rectangle rectangle, Color color)
        {
            Draw(WhiteTexture, new Rectangle(rectangle.Left, rectangle.Top, rectangle.Width, 1), color);
            Draw(WhiteTexture, new Rectangle(rectangle.Left, rectangle.Bottom, rectangle.Width, 1), color);
            Draw(WhiteTexture, new Rectangle(rectangle.Left, rectangle.Top, 1, rectangle.Height), color);
            // The right edge is one pixel taller, so it also covers the bottom-right corner that
            // the bottom edge leaves out. For (0,0,10,5), the bottom edge spans x 0 to 9 at y 5,
            // and the right edge spans y 0 to 5 at x 10.
            Draw(WhiteTexture, new Rectangle(rectangle.Right, rectangle.Top, 1, rectangle.Height + 1), color);
        }

        public void FillRectangle(Rectangle rectangle, Color color)
        {
            Draw(WhiteTexture, rectangle, color);
        }
    }
}
