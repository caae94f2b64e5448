/*
 * Shares one graphics device among all callers through a reference count. The first AddRef creates
 * the device for the given window and size, and later calls return that same instance. The Release
 * that brings the count to zero drops the device, disposing it and raising DeviceDisposing when
 * asked to. ResetDevice raises DeviceResetting and DeviceReset around a device reset that only
 * ever enlarges the back buffer.
 */
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Threading;

namespace Map_Creator.XNA
{
    public class GraphicsDeviceService : IGraphicsDeviceService
    {
        private static GraphicsDeviceService singletonInstance;
        /// <summary>
        /// Counts outstanding AddRef calls; Interlocked keeps each update atomic across threads.
        /// </summary>
        private static int referenceCount;

        GraphicsDevice graphicsDevice;
        PresentationParameters parameters;

        private GraphicsDeviceService(IntPtr windowHandle, int width, int height)
        {
            parameters = new PresentationParameters();

            // Clamping to 1 keeps a zero-sized window, such as a width of 0, from giving an empty
            // back buffer.
            parameters.BackBufferWidth = Math.Max(width, 1);
            parameters.BackBufferHeight = Math.Max(height, 1);
            parameters.BackBufferFormat = SurfaceFormat.Color;
            parameters.DepthStencilFormat = DepthFormat.Depth24;
            parameters.DeviceWindowHandle = windowHandle;
            // Immediate presentation does not wait for vertical sync.
            parameters.PresentationInterval = PresentInterval.Immediate;
            parameters.IsFullScreen = false;

            try
            {
                // HiDef is tried first. Any exception falls back to Reach, and a Reach failure
                // escapes the constructor.
                graphicsDevice = new GraphicsDevice(GraphicsAdapter.DefaultAdapter,
                    GraphicsProfile.HiDef, parameters);
            }
            catch
            {
                // If that failed, we are probably on an older machine that does not support HiDef. Let's try reach.
                graphicsDevice = new GraphicsDevice(GraphicsAdapter.DefaultAdapter,
                                                    GraphicsProfile.Reach, parameters);
            }
        }

        /// <summary>
        /// Width and height matter only when the call creates the device.
        /// </summary>
        public static GraphicsDeviceService AddRef(IntPtr windowHandle,
                                                   int width, int height)
        {
            // Increment the "reference count", and if the service doesn't
            // exist yet, construct a new one.
            if (Interlocked.Increment(ref referenceCount) == 1)
            {
                // After the count has returned to zero, the next AddRef builds a new device and a
                // new instance.
                singletonInstance = new GraphicsDeviceService(windowHandle,
                                                              width, height);
            }

            // Return a reference to the singleton.
            return singletonInstance;
        }

        public void Release(bool disposing)
        {
            // Decrement the "reference count", and if it has reached zero,
            // dispose of the GraphicsDevice.
            if (Interlocked.Decrement(ref referenceCount) == 0)
            {
                // With disposing false, the device is only dropped, without Dispose or the event.
                if (disposing)
                {
                    if (DeviceDisposing != null)
                        DeviceDisposing(this, EventArgs.Empty);

                    graphicsDevice.Dispose();
                }

                graphicsDevice = null;
            }
        }

        public void ResetDevice(int width, int height)
        {
            if (DeviceResetting != null)
                DeviceResetting(this, EventArgs.Empty);

            // The back buffer only grows: 800x600 reset to 640x700 becomes 800x700.
            parameters.BackBufferWidth = Math.Max(parameters.BackBufferWidth, width);
            parameters.BackBufferHeight = Math.Max(parameters.BackBufferHeight, height);

            graphicsDevice.Reset(parameters);
            
            if (DeviceReset != null)
                DeviceReset(this, EventArgs.Empty);
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDevice; }
        }

        public event EventHandler<EventArgs> DeviceCreated;
        public event EventHandler<EventArgs> DeviceDisposing;
        public event EventHandler<EventArgs> DeviceReset;
        public event EventHandler<EventArgs> DeviceResetting;
    }
}
