// Stand-in for XNA 3.1: textures, render targets and depth buffers. No pixels: each keeps its size
// and format, which is what the game reads back.

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Any texture.
    /// </summary>
    public class Texture
    {
        /// <summary>
        /// The blank placeholder a content load makes.
        /// </summary>
        protected Texture()
        {
        }
    }

    /// <summary>
    /// A 2D texture of a given size.
    /// </summary>
    public class Texture2D : Texture
    {
        #region Fields

        private readonly int width;
        private readonly int height;

        #endregion

        #region Initialization

        /// <summary>
        /// The blank placeholder a content load makes: 1x1.
        /// </summary>
        protected Texture2D()
            : this(1, 1)
        {
        }

        /// <summary>
        /// A texture of the given size.
        /// </summary>
        internal Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        #endregion

        #region Properties

        /// <summary>Width in pixels.</summary>
        public int Width
        {
            get { return width; }
        }

        /// <summary>Height in pixels.</summary>
        public int Height
        {
            get { return height; }
        }

        #endregion
    }

    /// <summary>
    /// A texture the back buffer is copied into.
    /// </summary>
    public class ResolveTexture2D : Texture2D
    {
        /// <summary>
        /// A resolve texture of the given size and format.
        /// </summary>
        public ResolveTexture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
            : base(width, height)
        {
        }

        /// <summary>
        /// Whether the device lost the copied contents (never: there are no pixels to lose).
        /// </summary>
        public bool IsContentLost
        {
            get { return false; }
        }
    }

    /// <summary>
    /// A 2D render target; its texture has the target's size.
    /// </summary>
    public class RenderTarget2D
    {
        #region Fields

        private readonly int width;
        private readonly int height;
        private Texture2D texture;

        #endregion

        #region Initialization

        /// <summary>
        /// A render target of the given size and format.
        /// </summary>
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// A render target of the given size, format and multisampling.
        /// </summary>
        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format, MultiSampleType multiSampleType, int multiSampleQuality, RenderTargetUsage usage)
            : this(graphicsDevice, width, height, numberLevels, format)
        {
        }

        #endregion

        #region Properties

        /// <summary>Width in pixels.</summary>
        public int Width
        {
            get { return width; }
        }

        /// <summary>Height in pixels.</summary>
        public int Height
        {
            get { return height; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The texture holding what was drawn into the target.
        /// </summary>
        public Texture2D GetTexture()
        {
            if (texture == null)
            {
                texture = new Texture2D(width, height);
            }
            return texture;
        }

        #endregion
    }

    /// <summary>
    /// A depth and stencil buffer of a given size.
    /// </summary>
    public class DepthStencilBuffer
    {
        /// <summary>
        /// A depth buffer of the given size and format.
        /// </summary>
        public DepthStencilBuffer(GraphicsDevice graphicsDevice, int width, int height, DepthFormat format)
        {
            Format = format;
        }

        /// <summary>Depth and stencil format.</summary>
        public DepthFormat Format { get; private set; }
    }
}
