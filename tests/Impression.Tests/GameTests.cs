/*
 * Tests the game loop, the framework dispatcher and the graphics device manager. It covers ending
 * Run by Exit or by closing the window, invoking work from another thread, resizing, fullscreen,
 * the draw-step hooks and disposal. FramesGame counts updates, draws and presents and ends on its
 * third update. Every test uses the shared Mouse.NativeWindow. ClientBoundsOnce pumps its events
 * until a resize lands, and ShownPixel reads back what X11 displays.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Impression.Graphics;
using Impression.Input;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using Xunit;

namespace Impression.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Ends on its third update, either by closing the window or by calling Exit, depending on
        /// the constructor flag.
        /// </summary>
        class FramesGame : Game
        {
            public readonly GraphicsDeviceManager Graphics;
            public readonly NativeWindow Window;
            public int Updates, Draws, Presents;
            readonly bool _closeWindow;

            public FramesGame(bool closeWindow)
            {
                _closeWindow = closeWindow;
                // Keeps the shared window so that, after Run, the test can check whether it still
                // exists.
                Window = Mouse.NativeWindow;
                Graphics = new GraphicsDeviceManager(this);
                // There is no begin action. The end action counts a present after each built-in
                // end step.
                Graphics.Resequence(null, DrawActionSequence.Before, () => Presents++, DrawActionSequence.After);
            }

            protected override void Update(GameTime gameTime)
            {
                if (++Updates == 3)
                {
                    if (_closeWindow)
                        Window.Close();
                    else
                        Exit();
                }
            }

            protected override void Draw(GameTime gameTime)
            {
                Draws++;
            }
        }

        /// <summary>
        /// Xlib imports, so these tests need an X11 display.
        /// </summary>
        [DllImport("libX11.so.6")]
        static extern IntPtr XGetImage(IntPtr display, IntPtr drawable, int x, int y, uint width, uint height, UIntPtr planeMask, int format);

        [DllImport("libX11.so.6")]
        static extern UIntPtr XGetPixel(IntPtr image, int x, int y);

        [DllImport("libX11.so.6")]
        static extern int XDestroyImage(IntPtr image);

        /// <summary>
        /// What the window shows at one pixel, as 0xRRGGBB, read on the window's own display
        /// connection so that every earlier present has reached it.
        /// </summary>
        static long ShownPixel()
        {
            OpenTK.Platform.IWindowInfo info = Mouse.NativeWindow.WindowInfo;
            // The display connection comes from a "Display" property of the window info's runtime
            // type, read by reflection.
            var display = (IntPtr)info.GetType().GetProperty("Display").GetValue(info, null);
            // Reads a single pixel at (10, 10). GL.Clear fills the whole buffer whatever the
            // viewport, so this pixel shows the last presented clear colour.
            IntPtr image = XGetImage(display, info.Handle, 10, 10, 1, 1, new UIntPtr(ulong.MaxValue), 2);
            long pixel = (long)XGetPixel(image, 0, 0).ToUInt64();
            // The image that XGetImage allocated is freed once its pixel has been read.
            XDestroyImage(image);
            return pixel;
        }

        static int ViewportWidth()
        {
            var viewport = new int[4];
            GL.GetInteger(GetPName.Viewport, viewport);
            return viewport[2];
        }

        /// <summary>
        /// Processes the window's events, as the loop does, until the client area is the given width.
        /// </summary>
        static Rectangle ClientBoundsOnce(Game game, int width)
        {
            // Tries at most 200 times, 10 ms apart, then returns whatever bounds the window has,
            // so a resize that never lands fails the caller's assertion instead of hanging.
            for (int i = 0; i < 200 && game.View.ClientBounds.Width != width; i++)
            {
                Mouse.NativeWindow.ProcessEvents();
                Thread.Sleep(10);
            }
            return game.View.ClientBounds;
        }

        [Fact]
        public void RunReturnsAfterExitAndDisposesThePlatform()
        {
            int shutdowns = 0;
            Action onShutdown = () => shutdowns++;
            // OnShutdown is static, so the handler is removed after Run to keep it out of the
            // other tests.
            FrameworkDispatcher.OnShutdown += onShutdown;
            var game = new FramesGame(false);
            // Keeps the current toolkit so that, after Run, the test can check that Init made a
            // new one.
            Toolkit toolkit = Toolkit.Init();
            game.Run();
            // The platform's Dispose ends the toolkit, so the next Init makes a new one.
            Assert.NotSame(toolkit, Toolkit.Init());
            FrameworkDispatcher.OnShutdown -= onShutdown;
            game.Graphics.Dispose();

            // Each of the three frames updates, draws and presents, including the frame whose
            // update ends the game.
            Assert.Equal(3, game.Updates);
            Assert.Equal(3, game.Draws);
            Assert.Equal(3, game.Presents);
            Assert.Equal(1, shutdowns);
        }

        [Fact]
        public void ClosingTheWindowEndsRunAndShutsDownOnce()
        {
            int shutdowns = 0;
            Action onShutdown = () => shutdowns++;
            FrameworkDispatcher.OnShutdown += onShutdown;
            var game = new FramesGame(true);
            Toolkit toolkit = Toolkit.Init();
            game.Run();
            Assert.NotSame(toolkit, Toolkit.Init());
            FrameworkDispatcher.OnShutdown -= onShutdown;
            game.Graphics.Dispose();

            Assert.False(game.Window.Exists);
            Assert.Equal(1, shutdowns);
        }

        [Fact]
        public void InvokeFromAnotherThreadWaitsForTheNextUpdate()
        {
            int ranOn = 0;
            // Invoke blocks the worker until an Update on the test thread runs the queued action.
            var worker = new Thread(() => FrameworkDispatcher.Invoke(() => ranOn = Thread.CurrentThread.ManagedThreadId));
            worker.Start();

            // No Update has run during these 100 ms, so the worker is still waiting and the action
            // has not run.
            Assert.False(worker.Join(100));
            Assert.Equal(0, ranOn);
            // Pumps Update until the worker returns; the action then ran on the test thread, not
            // on the worker.
            while (!worker.Join(10))
                FrameworkDispatcher.Update();
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, ranOn);
        }

        [Fact]
        public void ApplyChangesResizesTheWindowAndResetsTheDevice()
        {
            var game = new Game();
            var graphics = new GraphicsDeviceManager(game);
            graphics.CreateDevice();
            var events = new List<string>();
            graphics.DeviceResetting += (s, e) => events.Add("resetting");
            graphics.DeviceReset += (s, e) => events.Add("reset");

            graphics.PreferredBackBufferWidth = 1024;
            graphics.PreferredBackBufferHeight = 768;
            // The preferred size only takes effect at ApplyChanges, so until then it still reads
            // the current 800.
            Assert.Equal(800, graphics.PreferredBackBufferWidth);
            graphics.ApplyChanges();
            game.View.Title = "Display settings";

            // ApplyChanges raises DeviceResetting, then DeviceReset.
            Assert.Equal(new[] { "resetting", "reset" }, events);
            Assert.Equal(1024, graphics.PreferredBackBufferWidth);
            Assert.Equal(768, graphics.PreferredBackBufferHeight);
            // Waits for the window to reach the new width of 1024, then checks its height.
            Assert.Equal(768, ClientBoundsOnce(game, 1024).Height);
            Assert.Equal("Display settings", Mouse.NativeWindow.Title);
            graphics.Dispose();
        }

        [Fact]
        public void ToggleFullscreenTakesTheDesktopSizeAndGivesItBack()
        {
            var game = new Game();
            var graphics = new GraphicsDeviceManager(game);
            graphics.CreateDevice();

            graphics.ToggleFullscreen();
            Assert.True(graphics.IsFullScreen);
            // Fullscreen takes the default display's size.
            Assert.Equal(DisplayDevice.Default.Height, ClientBoundsOnce(game, DisplayDevice.Default.Width).Height);

            graphics.ToggleFullscreen();
            Assert.False(graphics.IsFullScreen);
            // Leaving fullscreen restores the 800 × 480 client area.
            Assert.Equal(480, ClientBoundsOnce(game, 800).Height);
            graphics.Dispose();
        }

        [Fact]
        public void ResequenceRunsTheActionBeforeAfterOrInsteadOfTheBuiltInStep()
        {
            var game = new Game();
            var graphics = new GraphicsDeviceManager(game);
            // The window is made visible so that XGetImage can read what it shows.
            Mouse.NativeWindow.Visible = true;
            graphics.CreateDevice();
            var seen = new List<string>();
            int shade = 0;

            // Per sequence: Before runs the begin action ahead of BeginDraw, so it sees viewport
            // 1, and clears green before the present, so 00ff00 shows. After runs both actions
            // after the built-in steps, so it sees 800, and its green comes after the present, so
            // the 0x80 red shows. Replace runs instead of the steps, so the viewport stays 1 and
            // nothing is presented: the 0xC0 red never shows and 800000 remains.
            foreach (DrawActionSequence sequence in new[] { DrawActionSequence.Before, DrawActionSequence.After, DrawActionSequence.Replace })
            {
                // Each frame narrows the viewport and clears to its own red; the end action clears to green.
                GL.Viewport(0, 0, 1, 1);
                GL.ClearColor((shade += 0x40) / 255f, 0f, 0f, 1f);
                GL.Clear(ClearBufferMask.ColorBufferBit);
                graphics.Resequence(() => seen.Add("viewport " + ViewportWidth()), sequence,
                                    () => { GL.ClearColor(0f, 1f, 0f, 1f); GL.Clear(ClearBufferMask.ColorBufferBit); }, sequence);

                graphics.BeginDraw();
                seen.Add("viewport " + ViewportWidth());
                graphics.EndDraw();
                seen.Add("shows " + ShownPixel().ToString("x6"));
            }
            graphics.Dispose();

            Assert.Equal(new[]
            {
                "viewport 1", "viewport 800", "shows 00ff00",
                "viewport 800", "viewport 800", "shows 800000",
                "viewport 1", "viewport 1", "shows 800000"
            }, seen);
        }

        [Fact]
        public void OneManagerPerGameAndDisposeRemovesTheDeviceService()
        {
            var game = new Game();
            var graphics = new GraphicsDeviceManager(game);
            // A second manager for the same game throws ArgumentException.
            Assert.Throws<ArgumentException>(() => new GraphicsDeviceManager(game));
            graphics.CreateDevice();
            var events = new List<string>();
            // DeviceDisposing fires while the device still exists, and DeviceDisposed fires after
            // it is gone.
            graphics.DeviceDisposing += (s, e) => events.Add("disposing, device " + (graphics.GraphicsDevice != null));
            graphics.DeviceDisposed += (s, e) => events.Add("disposed, device " + (graphics.GraphicsDevice != null));

            graphics.Dispose();

            Assert.Equal(new[] { "disposing, device True", "disposed, device False" }, events);
            // Dispose removes the device service and leaves no current GL context.
            Assert.Null(game.Services.GetService(typeof(IGraphicsDeviceService)));
            Assert.Null(GraphicsContext.CurrentContext);
        }
    }
}
