// Stand-in for XNA 4.0 (Microsoft.Xna.Framework), which no registry serves for net48.
// Only the members this project calls are here. The maths types do the real arithmetic;
// textures keep their pixels in a System.Drawing.Bitmap and SpriteBatch draws with
// System.Drawing into the device's current target. There is no GPU and there are no shaders.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Graphics;
using SD = System.Drawing;

namespace Microsoft.Xna.Framework
{
    public struct Point : IEquatable<Point>
    {
        public int X, Y;

        public Point(int x, int y) { X = x; Y = y; }

        public static bool operator ==(Point a, Point b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Point a, Point b) { return !(a == b); }
        public bool Equals(Point other) { return this == other; }
        public override bool Equals(object obj) { return obj is Point && this == (Point)obj; }
        public override int GetHashCode() { return X * 397 ^ Y; }
    }

    public struct Rectangle : IEquatable<Rectangle>
    {
        public int X, Y, Width, Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x; Y = y; Width = width; Height = height;
        }

        public static Rectangle Empty { get { return new Rectangle(); } }
        public int Left { get { return X; } }
        public int Right { get { return X + Width; } }
        public int Top { get { return Y; } }
        public int Bottom { get { return Y + Height; } }

        public Point Location
        {
            get { return new Point(X, Y); }
            set { X = value.X; Y = value.Y; }
        }

        public bool Contains(int x, int y) { return X <= x && x < Right && Y <= y && y < Bottom; }
        public bool Contains(Point point) { return Contains(point.X, point.Y); }

        public static bool operator ==(Rectangle a, Rectangle b)
        {
            return a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
        }
        public static bool operator !=(Rectangle a, Rectangle b) { return !(a == b); }
        public bool Equals(Rectangle other) { return this == other; }
        public override bool Equals(object obj) { return obj is Rectangle && this == (Rectangle)obj; }
        public override int GetHashCode() { return ((X * 397 ^ Y) * 397 ^ Width) * 397 ^ Height; }
    }

    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y) { X = x; Y = y; }

        public static Vector2 Zero { get { return new Vector2(); } }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
        public float Length() { return (float)Math.Sqrt(X * X + Y * Y); }
    }

    /// <summary>
    /// A premultiplied RGBA colour packed with R in the low byte and A in the high byte.
    /// </summary>
    public struct Color
    {
        public Color(int r, int g, int b) : this(r, g, b, 255) { }

        public Color(int r, int g, int b, int a)
        {
            PackedValue = (uint)(Clamp(r) | Clamp(g) << 8 | Clamp(b) << 16 | Clamp(a) << 24);
        }

        public uint PackedValue { get; private set; }
        public byte R { get { return (byte)PackedValue; } }
        public byte G { get { return (byte)(PackedValue >> 8); } }
        public byte B { get { return (byte)(PackedValue >> 16); } }
        public byte A { get { return (byte)(PackedValue >> 24); } }

        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color Blue { get { return new Color(0, 0, 255); } }

        public static Color FromNonPremultiplied(int r, int g, int b, int a)
        {
            return new Color(r * a / 255, g * a / 255, b * a / 255, a);
        }

        public static Color Multiply(Color value, float scale)
        {
            return new Color((int)(value.R * scale), (int)(value.G * scale), (int)(value.B * scale), (int)(value.A * scale));
        }

        public static Color operator *(Color value, float scale) { return Multiply(value, scale); }

        static int Clamp(int value) { return value < 0 ? 0 : value > 255 ? 255 : value; }

        /// <summary>The same colour with straight alpha, as System.Drawing wants it.</summary>
        internal SD.Color ToDrawing()
        {
            if (A == 0) return SD.Color.Transparent;
            return SD.Color.FromArgb(A, Math.Min(255, R * 255 / A), Math.Min(255, G * 255 / A), Math.Min(255, B * 255 / A));
        }
    }
}

namespace Microsoft.Xna.Framework.Input
{
    // Imported by the project but not used: the namespace only has to exist.
    internal static class NamespaceHolder { }
}

namespace Microsoft.Xna.Framework.Graphics.PackedVector
{
    // Imported by the project but not used: the namespace only has to exist.
    internal static class NamespaceHolder { }
}

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SurfaceFormat { Color }
    public enum DepthFormat { None, Depth24 }
    public enum PresentInterval { Default, One, Immediate }
    public enum GraphicsProfile { Reach, HiDef }
    public enum GraphicsDeviceStatus { Normal, Lost, NotReset }
    public enum RenderTargetUsage { DiscardContents, PreserveContents, PlatformContents }
    public enum SpriteEffects { None }

    public class GraphicsAdapter
    {
        public static GraphicsAdapter DefaultAdapter { get; } = new GraphicsAdapter();
    }

    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public SurfaceFormat BackBufferFormat { get; set; }
        public DepthFormat DepthStencilFormat { get; set; }
        public IntPtr DeviceWindowHandle { get; set; }
        public PresentInterval PresentationInterval { get; set; }
        public bool IsFullScreen { get; set; }
    }

    public struct Viewport
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float MinDepth { get; set; }
        public float MaxDepth { get; set; }
    }

    public interface IGraphicsDeviceService
    {
        GraphicsDevice GraphicsDevice { get; }
        event EventHandler<EventArgs> DeviceCreated;
        event EventHandler<EventArgs> DeviceDisposing;
        event EventHandler<EventArgs> DeviceReset;
        event EventHandler<EventArgs> DeviceResetting;
    }

    /// <summary>
    /// Keeps a back buffer bitmap and the render target that drawing goes to.
    /// </summary>
    public class GraphicsDevice : IDisposable
    {
        Bitmap backBuffer;
        RenderTarget2D renderTarget;

        /// <summary>
        /// The adapter and profile are ignored in this stub, which only allocates a back buffer
        /// bitmap, unlike XNA, which creates a hardware device for them.
        /// </summary>
        public GraphicsDevice(GraphicsAdapter adapter, GraphicsProfile graphicsProfile, PresentationParameters presentationParameters)
        {
            Reset(presentationParameters);
        }

        public PresentationParameters PresentationParameters { get; private set; }
        /// <summary>
        /// Always Normal in this stub, unlike XNA, which reports Lost or NotReset when the hardware
        /// device is lost.
        /// </summary>
        public GraphicsDeviceStatus GraphicsDeviceStatus { get { return GraphicsDeviceStatus.Normal; } }
        public Viewport Viewport { get; set; }

        /// <summary>The bitmap that drawing goes to now.</summary>
        internal Bitmap Target { get { return renderTarget != null ? renderTarget.Bitmap : backBuffer; } }

        public void Reset(PresentationParameters presentationParameters)
        {
            PresentationParameters = presentationParameters;
            if (backBuffer != null) backBuffer.Dispose();
            backBuffer = new Bitmap(Math.Max(1, presentationParameters.BackBufferWidth),
                                    Math.Max(1, presentationParameters.BackBufferHeight), PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// As in XNA, the back buffer's contents are discarded when drawing switches back to it.
        /// </summary>
        public void SetRenderTarget(RenderTarget2D renderTarget)
        {
            if (renderTarget == null && this.renderTarget != null)
                using (SD.Graphics graphics = SD.Graphics.FromImage(backBuffer))
                    graphics.Clear(SD.Color.Black);
            this.renderTarget = renderTarget;
        }

        public void Clear(Color color)
        {
            using (SD.Graphics graphics = SD.Graphics.FromImage(Target))
                graphics.Clear(color.ToDrawing());
        }

        /// <summary>
        /// Copies the source part of the back buffer into the control whose window handle is given.
        /// </summary>
        public void Present(Rectangle? sourceRectangle, Rectangle? destinationRectangle, IntPtr overrideWindowHandle)
        {
            // A zero handle finds no control here, so nothing is shown, unlike XNA, which then
            // presents to the window in DeviceWindowHandle.
            var control = System.Windows.Forms.Control.FromHandle(overrideWindowHandle);
            if (control == null) return;
            Rectangle source = sourceRectangle ?? new Rectangle(0, 0, backBuffer.Width, backBuffer.Height);
            Rectangle destination = destinationRectangle ?? new Rectangle(0, 0, source.Width, source.Height);
            using (SD.Graphics graphics = control.CreateGraphics())
                graphics.DrawImage(backBuffer, SpriteBatch.ToDrawing(destination), SpriteBatch.ToDrawing(source), GraphicsUnit.Pixel);
        }

        public void Dispose()
        {
            if (backBuffer != null) backBuffer.Dispose();
            backBuffer = null;
        }
    }

    public class Texture2D : IDisposable
    {
        internal Bitmap Bitmap;

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
        {
            Bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
        }

        public int Width { get { return Bitmap.Width; } }
        public int Height { get { return Bitmap.Height; } }

        public static Texture2D FromStream(GraphicsDevice graphicsDevice, Stream stream)
        {
            using (var image = new Bitmap(stream))
            {
                var texture = new Texture2D(graphicsDevice, image.Width, image.Height);
                using (SD.Graphics graphics = SD.Graphics.FromImage(texture.Bitmap))
                    graphics.DrawImage(image, new SD.Rectangle(0, 0, image.Width, image.Height));
                return texture;
            }
        }

        public void GetData(Color[] data)
        {
            int[] pixels = new int[Width * Height];
            BitmapData locked = Bitmap.LockBits(new SD.Rectangle(0, 0, Width, Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(locked.Scan0, pixels, 0, pixels.Length);
            Bitmap.UnlockBits(locked);
            // Copies only as many pixels as both the texture and the array hold, unlike XNA, which
            // throws when the array's size does not match the texture.
            for (int i = 0; i < pixels.Length && i < data.Length; i++)
            {
                SD.Color c = SD.Color.FromArgb(pixels[i]);
                data[i] = new Color(c.R, c.G, c.B, c.A);
            }
        }

        public void SetData(Color[] data)
        {
            int[] pixels = new int[Width * Height];
            for (int i = 0; i < pixels.Length && i < data.Length; i++)
                pixels[i] = data[i].A << 24 | data[i].R << 16 | data[i].G << 8 | data[i].B;
            BitmapData locked = Bitmap.LockBits(new SD.Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(pixels, 0, locked.Scan0, pixels.Length);
            Bitmap.UnlockBits(locked);
        }

        public void Dispose()
        {
            Bitmap.Dispose();
        }
    }

    public class RenderTarget2D : Texture2D
    {
        /// <summary>
        /// Mipmaps, formats, multisampling and usage are ignored in this stub, unlike XNA, which
        /// honours them; the target is a plain bitmap of at least 1 by 1 pixel.
        /// </summary>
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, bool mipMap, SurfaceFormat preferredFormat,
                              DepthFormat preferredDepthFormat, int preferredMultiSampleCount, RenderTargetUsage usage)
            : base(graphicsDevice, Math.Max(1, width), Math.Max(1, height))
        {
        }
    }

    public class SpriteFont
    {
        internal Font Font;

        internal SpriteFont(Font font) { Font = font; }

        public Vector2 MeasureString(string text)
        {
            using (var bitmap = new Bitmap(1, 1))
            using (SD.Graphics graphics = SD.Graphics.FromImage(bitmap))
            {
                SizeF size = graphics.MeasureString(text, Font, PointF.Empty, StringFormat.GenericTypographic);
                return new Vector2(size.Width, size.Height);
            }
        }
    }

    /// <summary>
    /// Draws textures and text with System.Drawing into the target that is current at Begin.
    /// </summary>
    public class SpriteBatch
    {
        SD.Graphics graphics;

        public SpriteBatch(GraphicsDevice graphicsDevice) { GraphicsDevice = graphicsDevice; }

        public GraphicsDevice GraphicsDevice { get; private set; }

        public void Begin()
        {
            // Each Draw paints at once into the current target, unlike XNA's default deferred
            // mode, which draws the batch at End.
            graphics = SD.Graphics.FromImage(GraphicsDevice.Target);
            // Nearest-neighbour filtering, unlike XNA's Begin, whose default sampler is
            // LinearClamp.
            graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            graphics.PixelOffsetMode = PixelOffsetMode.Half;
        }

        public void End()
        {
            graphics.Dispose();
            graphics = null;
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            Draw(texture, destinationRectangle, null, color);
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            Draw(texture, new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height), null, color);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
        {
            Rectangle source = sourceRectangle ?? new Rectangle(0, 0, texture.Width, texture.Height);
            if (source.Width == 1 && source.Height == 1)
            {
                // One stretched pixel, as lines and filled rectangles are drawn: a plain fill, since
                // scaling a single pixel blurs it away.
                SD.Color pixel = texture.Bitmap.GetPixel(source.X, source.Y);
                var tinted = new Color(pixel.R * pixel.A / 255, pixel.G * pixel.A / 255, pixel.B * pixel.A / 255, pixel.A);
                tinted = new Color(tinted.R * color.R / 255, tinted.G * color.G / 255, tinted.B * color.B / 255, tinted.A * color.A / 255);
                using (var brush = new SolidBrush(tinted.ToDrawing()))
                    graphics.FillRectangle(brush, ToDrawing(destinationRectangle));
                return;
            }
            using (ImageAttributes attributes = Tint(color))
                graphics.DrawImage(texture.Bitmap, ToDrawing(destinationRectangle), source.X, source.Y, source.Width, source.Height,
                                   GraphicsUnit.Pixel, attributes);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation,
                         Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            Rectangle source = sourceRectangle ?? new Rectangle(0, 0, texture.Width, texture.Height);
            GraphicsState state = Transform(position, rotation, origin, scale);
            Draw(texture, new Rectangle(0, 0, source.Width, source.Height), source, color);
            graphics.Restore(state);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation,
                               Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            GraphicsState state = Transform(position, rotation, origin, new Vector2(scale, scale));
            using (var brush = new SolidBrush(color.ToDrawing()))
                graphics.DrawString(text, spriteFont.Font, brush, 0, 0, StringFormat.GenericTypographic);
            graphics.Restore(state);
        }

        GraphicsState Transform(Vector2 position, float rotation, Vector2 origin, Vector2 scale)
        {
            GraphicsState state = graphics.Save();
            graphics.TranslateTransform(position.X, position.Y);
            graphics.RotateTransform((float)(rotation * 180 / Math.PI));
            graphics.ScaleTransform(scale.X, scale.Y);
            graphics.TranslateTransform(-origin.X, -origin.Y);
            return state;
        }

        /// <summary>Multiplies every pixel by the colour, as XNA's tint does.</summary>
        static ImageAttributes Tint(Color color)
        {
            SD.Color straight = color.ToDrawing();
            var matrix = new ColorMatrix();
            matrix.Matrix00 = straight.R / 255f;
            matrix.Matrix11 = straight.G / 255f;
            matrix.Matrix22 = straight.B / 255f;
            matrix.Matrix33 = straight.A / 255f;
            var attributes = new ImageAttributes();
            attributes.SetColorMatrix(matrix);
            return attributes;
        }

        internal static SD.Rectangle ToDrawing(Rectangle rectangle)
        {
            return new SD.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }
    }
}

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>
    /// Loads Texture2D from [asset].png and SpriteFont from [asset].spritefont (its FontName and
    /// Size) under the root folder, which is taken from the program's folder.
    /// </summary>
    public class ContentManager
    {
        readonly IServiceProvider services;
        readonly string rootDirectory;

        public ContentManager(IServiceProvider serviceProvider, string rootDirectory)
        {
            services = serviceProvider;
            this.rootDirectory = rootDirectory;
        }

        public T Load<T>(string assetName)
        {
            // Each call reads the file again and returns a new object, unlike XNA, whose
            // ContentManager caches each loaded asset by name and reads compiled .xnb files rather
            // than .png and .spritefont.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, rootDirectory, assetName);
            if (typeof(T) == typeof(SpriteFont))
            {
                XDocument document = XDocument.Load(path + ".spritefont");
                string name = (string)document.Root.Descendants("FontName").First();
                float size = (float)document.Root.Descendants("Size").First();
                return (T)(object)new SpriteFont(new Font(name, size));
            }
            var deviceService = (IGraphicsDeviceService)services.GetService(typeof(IGraphicsDeviceService));
            using (FileStream stream = File.OpenRead(path + ".png"))
                return (T)(object)Texture2D.FromStream(deviceService.GraphicsDevice, stream);
        }
    }
}
