// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Game (the game loop, driven by the controller stand-in).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// The game: its services, content, components and loop. Every frame advances the game clock
    /// by 1/60 s; frames follow real time only when the controller reads a terminal.
    /// </summary>
    public class Game : IDisposable
    {
        #region Fields
        /// <summary>Length of one frame.</summary>
        private static readonly TimeSpan FrameTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

        /// <summary>Frames run after the command input has ended and nothing is left to do.</summary>
        private const int FramesAfterInputEnds = 600;

        private GameServiceContainer services;
        private ContentManager content;
        private GameComponentCollection components;
        private GraphicsDeviceManager graphicsDeviceManager;
        private List<IGameComponent> notYetInitialized = new List<IGameComponent>();
        private bool componentsInitialized;
        private bool exitRequested;
        private bool isFixedTimeStep = true;
        private Stopwatch pacingClock = new Stopwatch();
        private long pacedFrames;
        #endregion

        #region Properties
        /// <summary>The game's services.</summary>
        public GameServiceContainer Services
        {
            get { return services; }
        }

        /// <summary>The game's content manager.</summary>
        public ContentManager Content
        {
            get { return content; }
        }

        /// <summary>The game's components.</summary>
        public GameComponentCollection Components
        {
            get { return components; }
        }

        /// <summary>The graphics device, once Run has made it.</summary>
        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDeviceManager == null ? null : graphicsDeviceManager.GraphicsDevice; }
        }

        /// <summary>Always true: the game has the focus.</summary>
        public bool IsActive
        {
            get { return true; }
        }

        /// <summary>Kept for the game to set; every frame advances the clock by 1/60 s anyway.</summary>
        public bool IsFixedTimeStep
        {
            get { return isFixedTimeStep; }
            set { isFixedTimeStep = value; }
        }

        /// <summary>Set by the GraphicsDeviceManager made for this game.</summary>
        internal GraphicsDeviceManager GraphicsDeviceManager
        {
            get { return graphicsDeviceManager; }
            set { graphicsDeviceManager = value; }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// A game with empty services, content manager and components.
        /// </summary>
        public Game()
        {
            services = new GameServiceContainer();
            content = new ContentManager(services);
            components = new GameComponentCollection(this);
        }

        /// <summary>
        /// Initializes the components added so far (and any they add), then loads content.
        /// Components added after this are initialized as they are added.
        /// </summary>
        protected virtual void Initialize()
        {
            while (notYetInitialized.Count > 0)
            {
                IGameComponent component = notYetInitialized[0];
                notYetInitialized.RemoveAt(0);
                component.Initialize();
            }
            componentsInitialized = true;

            LoadContent();
        }

        /// <summary>
        /// Loads the game's content.
        /// </summary>
        protected virtual void LoadContent()
        {
        }

        /// <summary>
        /// Releases the game's content.
        /// </summary>
        protected virtual void UnloadContent()
        {
        }

        /// <summary>
        /// Called by Components for each component added.
        /// </summary>
        internal void ComponentAdded(IGameComponent component)
        {
            if (componentsInitialized)
                component.Initialize();
            else
                notYetInitialized.Add(component);
        }
        #endregion

        #region Run
        /// <summary>
        /// Runs the game until Exit, the quit command, or the end of the command input
        /// (600 frames after it has nothing left to do).
        /// </summary>
        public void Run()
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            GamePad.StartReading();

            if (graphicsDeviceManager != null)
                graphicsDeviceManager.CreateDevice();

            Initialize();

            bool paced = GamePad.ReadsTerminal;
            ResetElapsedTime();

            TimeSpan totalTime = TimeSpan.Zero;
            int framesWithoutInput = 0;
            exitRequested = false;
            while (!exitRequested)
            {
                if (GamePad.BeginFrame())
                    Exit();

                totalTime += FrameTime;
                GameTime gameTime = new GameTime(totalTime, FrameTime, totalTime, FrameTime);

                Update(gameTime);
                if (BeginDraw())
                {
                    Draw(gameTime);
                    EndDraw();
                }
                ScreenText.EndFrame();

                if (GamePad.InputFinished)
                {
                    framesWithoutInput++;
                    if (framesWithoutInput >= FramesAfterInputEnds)
                        Exit();
                }

                if (paced)
                    WaitForFrame();
            }

            UnloadContent();
        }

        /// <summary>
        /// Asks the loop to stop after the current frame.
        /// </summary>
        public void Exit()
        {
            exitRequested = true;
        }

        /// <summary>
        /// Forgets the time spent so far, so a long frame is not caught up by pacing.
        /// </summary>
        public void ResetElapsedTime()
        {
            pacingClock.Restart();
            pacedFrames = 0;
        }

        /// <summary>
        /// Sleeps until the real time of the next frame.
        /// </summary>
        private void WaitForFrame()
        {
            pacedFrames++;
            TimeSpan due = TimeSpan.FromTicks(FrameTime.Ticks * pacedFrames);
            TimeSpan ahead = due - pacingClock.Elapsed;
            if (ahead > TimeSpan.Zero)
                Thread.Sleep(ahead);
        }
        #endregion

        #region Update and Draw
        /// <summary>
        /// Updates the enabled components in UpdateOrder.
        /// </summary>
        protected virtual void Update(GameTime gameTime)
        {
            List<IUpdateable> updateables = components.OfType<IUpdateable>()
                .OrderBy(u => u.UpdateOrder).ToList();
            foreach (IUpdateable updateable in updateables)
            {
                if (updateable.Enabled)
                    updateable.Update(gameTime);
            }
        }

        /// <summary>
        /// Whether the frame is drawn; always true.
        /// </summary>
        protected virtual bool BeginDraw()
        {
            return true;
        }

        /// <summary>
        /// Draws the visible components in DrawOrder.
        /// </summary>
        protected virtual void Draw(GameTime gameTime)
        {
            List<IDrawable> drawables = components.OfType<IDrawable>()
                .OrderBy(d => d.DrawOrder).ToList();
            foreach (IDrawable drawable in drawables)
            {
                if (drawable.Visible)
                    drawable.Draw(gameTime);
            }
        }

        /// <summary>
        /// Ends the drawing of a frame.
        /// </summary>
        protected virtual void EndDraw()
        {
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases the game, its components and its device.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the components, the content and the device manager.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            foreach (IDisposable component in components.OfType<IDisposable>().ToList())
                component.Dispose();
            content.Dispose();
            if (graphicsDeviceManager != null)
                graphicsDeviceManager.Dispose();
        }
        #endregion
    }
}
