using System;
using System.Windows.Forms;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Drawing = System.Drawing;


namespace Map_Creator.XNA
{
    /// <summary>
    /// Panel that draws with XNA through a graphics device shared by all instances, falling back to
    /// System.Drawing text when the device cannot be used.
    /// </summary>
    public class GraphicsDeviceControl : Panel
    {
        #region Fields (4) 

        protected XnaGraphics xnaGraphics;
        /// <summary>
        /// When set, drawing goes to this render target and is copied to the screen in EndDraw;
        /// when null, drawing goes straight to the device back buffer.
        /// </summary>
        protected RenderTarget2D backBuffer;
        ServiceContainer services = new ServiceContainer();
        protected GraphicsDeviceService graphicsDeviceService;

        #endregion Fields 

        #region Properties (2) 

        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDeviceService.GraphicsDevice; }
        }

        public ServiceContainer Services
        {
            get { return services; }
        }

        #endregion Properties 

        #region Constructors (1) 

        public GraphicsDeviceControl()
        {
            // Reading Handle here forces the window handle to be created, because the device needs
            // a window.
            if (!DesignMode)
            {
                graphicsDeviceService = GraphicsDeviceService.AddRef(Handle, ClientSize.Width, ClientSize.Height);
                xnaGraphics = new XnaGraphics(GraphicsDevice);
                services.AddService<IGraphicsDeviceService>(graphicsDeviceService);
            }
        }

        #endregion Constructors 

        #region Methods (8) 

        // Protected Methods (5) 

        /// <summary>
        /// Disposes the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (graphicsDeviceService != null)
            {
                // Drops this control's reference to the shared device service.
                graphicsDeviceService.Release(disposing);
                graphicsDeviceService = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when the control needs to be painted.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // A non-empty result means XNA cannot draw this frame.
            string beginDrawError = BeginDraw();

            if (string.IsNullOrEmpty(beginDrawError))
            {
                // Mono does not clip the invalidated area to the control as Windows does.
                Draw(new PaintEventArgs(e.Graphics, Drawing.Rectangle.Intersect(e.ClipRectangle, ClientRectangle)));

                EndDraw();
            }
            else
            {
                PaintUsingSystemDrawing(e.Graphics, beginDrawError);
            }
        }

        private string BeginDraw()
        {
            // If we have no graphics device, we must be running in the designer.
            if (graphicsDeviceService == null || DesignMode)
            {
                // In the designer the control shows its text and type name in place of a render.
                return Text + "\n\n" + GetType();
            }

            // Make sure the graphics device is big enough, and is not lost.
            string deviceResetError = HandleDeviceReset();

            if (!string.IsNullOrEmpty(deviceResetError))
            {
                return deviceResetError;
            }

            // The render target must be bound before the viewport is set, as the viewport is sized
            // to it.
            if (backBuffer != null)
                GraphicsDevice.SetRenderTarget(backBuffer);

            // Many GraphicsDeviceControl instances can be sharing the same
            // GraphicsDevice. The device backbuffer will be resized to fit the
            // largest of these controls. But what if we are currently drawing
            // a smaller control? To avoid unwanted stretching, we set the
            // viewport to only use the top left portion of the full backbuffer.
            Viewport viewport = new Viewport();
            viewport.X = 0;
            viewport.Y = 0;
            if (backBuffer != null)
            {
                viewport.Width = backBuffer.Width;
                viewport.Height = backBuffer.Height;
            }
            else
            {
                viewport.Width = ClientSize.Width;
                viewport.Height = ClientSize.Height;
            }
            viewport.MinDepth = 0;
            viewport.MaxDepth = 1;

            GraphicsDevice.Viewport = viewport;

            return null;
        }

        private void EndDraw()
        {
            try
            {
                // Only the client area, where the control draws, is presented.
                Rectangle sourceRectangle = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);
                
                if (backBuffer != null)
                {
                    // Will not dispose back buffer. This device control is shared
                    // across many places, so we will not create one buffer for every one of them.
                    GraphicsDevice.SetRenderTarget(null);

                    // Needed to scale the back buffer to our size
                    this.xnaGraphics.Begin();
                    this.xnaGraphics.Draw(backBuffer, sourceRectangle, Microsoft.Xna.Framework.Color.White);
                    this.xnaGraphics.End();
                }

                // Presents only the top-left part matching this control, because the shared back
                // buffer may be larger.
                GraphicsDevice.Present(sourceRectangle, null, Handle);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Checks the graphics device status, making sure the device is big
        /// enough for drawing the current control, and that the device is not lost.
        /// Returns an error string if the device could not be reset.
        /// </summary>
        private string HandleDeviceReset()
        {
            bool deviceNeedsReset = false;

            switch (GraphicsDevice.GraphicsDeviceStatus)
            {
                case GraphicsDeviceStatus.Lost:
                    // If the graphics device is lost, we cannot use it at all.
                    return "Graphics device lost";

                case GraphicsDeviceStatus.NotReset:
                    // If device is in the not-reset state, we should try to reset it.
                    deviceNeedsReset = true;
                    break;

                default:
                    // If the device state is ok, check whether it is big enough.
                    PresentationParameters pp = GraphicsDevice.PresentationParameters;

                    // The back buffer only ever grows; a smaller control reuses the larger buffer
                    // through its viewport.
                    deviceNeedsReset = (ClientSize.Width > pp.BackBufferWidth) ||
                                       (ClientSize.Height > pp.BackBufferHeight);
                    break;
            }

            // Do we need to reset the device?
            if (deviceNeedsReset)
            {
                try
                {
                    graphicsDeviceService.ResetDevice(ClientSize.Width, ClientSize.Height);
                }
                catch (Exception e)
                {
                    // The message is shown in place of the render by PaintUsingSystemDrawing.
                    return "Graphics device reset failed\n\n" + e;
                }
            }

            return null;
        }

        /// <summary>
        /// If there is a problem using the graphics device, we do not use XNA.
        /// Instead we just print an error message using System.Drawing.
        /// </summary>
        protected virtual void PaintUsingSystemDrawing(Drawing.Graphics graphics, string text)
        {
            graphics.Clear(Drawing.Color.CornflowerBlue);

            using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black))
            {
                using (Drawing.StringFormat format = new Drawing.StringFormat())
                {
                    format.Alignment = Drawing.StringAlignment.Center;
                    format.LineAlignment = Drawing.StringAlignment.Center;

                    graphics.DrawString(text, Font, brush, ClientRectangle, format);
                }
            }
        }

        /// <summary>
        /// Ignores background paint events.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        /// <summary>
        /// The virtual for the OnPaint function
        /// </summary>
        protected virtual void Draw(PaintEventArgs e)
        {
        }

        #endregion Methods 
        }
}
