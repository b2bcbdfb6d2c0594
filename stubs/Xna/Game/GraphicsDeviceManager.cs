// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GraphicsDeviceManager (the settings of the game's device).
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Holds the settings the game asks for and creates the graphics device when the game runs.
    /// </summary>
    public class GraphicsDeviceManager : IDisposable
    {
        #region Fields
        private GraphicsDevice graphicsDevice;
        private int preferredBackBufferWidth = 800;
        private int preferredBackBufferHeight = 600;
        private ShaderProfile minimumVertexShaderProfile;
        private ShaderProfile minimumPixelShaderProfile;
        private bool preferMultiSampling;
        #endregion

        #region Properties
        /// <summary>The device, once the game runs.</summary>
        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDevice; }
        }

        /// <summary>Width of the back buffer the device is made with.</summary>
        public int PreferredBackBufferWidth
        {
            get { return preferredBackBufferWidth; }
            set { preferredBackBufferWidth = value; }
        }

        /// <summary>Height of the back buffer the device is made with.</summary>
        public int PreferredBackBufferHeight
        {
            get { return preferredBackBufferHeight; }
            set { preferredBackBufferHeight = value; }
        }

        /// <summary>Lowest vertex shader profile asked for.</summary>
        public ShaderProfile MinimumVertexShaderProfile
        {
            get { return minimumVertexShaderProfile; }
            set { minimumVertexShaderProfile = value; }
        }

        /// <summary>Lowest pixel shader profile asked for.</summary>
        public ShaderProfile MinimumPixelShaderProfile
        {
            get { return minimumPixelShaderProfile; }
            set { minimumPixelShaderProfile = value; }
        }

        /// <summary>Whether multisampling is asked for.</summary>
        public bool PreferMultiSampling
        {
            get { return preferMultiSampling; }
            set { preferMultiSampling = value; }
        }
        #endregion

        /// <summary>
        /// The device manager of the given game.
        /// </summary>
        public GraphicsDeviceManager(Game game)
        {
            game.GraphicsDeviceManager = this;
        }

        /// <summary>
        /// Makes the device with the preferred back buffer size.
        /// </summary>
        internal void CreateDevice()
        {
            graphicsDevice = new GraphicsDevice(preferredBackBufferWidth, preferredBackBufferHeight);
        }

        /// <summary>
        /// Lets go of the device.
        /// </summary>
        public void Dispose()
        {
            graphicsDevice = null;
        }
    }
}
