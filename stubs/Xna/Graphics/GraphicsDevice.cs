// Stand-in for XNA 3.1: the graphics device. No pixels: it keeps the state the game sets and reads
// back (render targets, depth buffer, buffers, render/sampler states) and its draw calls draw nothing.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// The device the game draws with; holds its back buffer size and current state.
    /// </summary>
    public class GraphicsDevice
    {
        #region Fields

        private readonly PresentationParameters presentationParameters;
        private readonly RenderState renderState = new RenderState();
        private readonly SamplerStateCollection samplerStates = new SamplerStateCollection();
        private readonly ClipPlaneCollection clipPlanes = new ClipPlaneCollection();
        private readonly VertexStreamCollection vertices = new VertexStreamCollection();
        private Viewport viewport;

        #endregion

        #region Initialization

        /// <summary>
        /// Creates a device with a back buffer of the given size and a depth buffer to match.
        /// </summary>
        public GraphicsDevice(int backBufferWidth, int backBufferHeight)
        {
            presentationParameters = new PresentationParameters();
            presentationParameters.BackBufferWidth = backBufferWidth;
            presentationParameters.BackBufferHeight = backBufferHeight;
            presentationParameters.BackBufferFormat = SurfaceFormat.Color;
            viewport = new Viewport();
            viewport.Width = backBufferWidth;
            viewport.Height = backBufferHeight;
            DepthStencilBuffer = new DepthStencilBuffer(this, backBufferWidth, backBufferHeight, DepthFormat.Depth24Stencil8);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The back buffer's settings.
        /// </summary>
        public PresentationParameters PresentationParameters
        {
            get { return presentationParameters; }
        }

        /// <summary>
        /// The area drawn into.
        /// </summary>
        public Viewport Viewport
        {
            get { return viewport; }
            set { viewport = value; }
        }

        /// <summary>
        /// The fixed-function render states.
        /// </summary>
        public RenderState RenderState
        {
            get { return renderState; }
        }

        /// <summary>
        /// The sampler states, by sampler.
        /// </summary>
        public SamplerStateCollection SamplerStates
        {
            get { return samplerStates; }
        }

        /// <summary>
        /// The user clip planes.
        /// </summary>
        public ClipPlaneCollection ClipPlanes
        {
            get { return clipPlanes; }
        }

        /// <summary>
        /// The vertex streams.
        /// </summary>
        public VertexStreamCollection Vertices
        {
            get { return vertices; }
        }

        /// <summary>
        /// The current index buffer.
        /// </summary>
        public IndexBuffer Indices { get; set; }

        /// <summary>
        /// The current vertex declaration.
        /// </summary>
        public VertexDeclaration VertexDeclaration { get; set; }

        /// <summary>
        /// The current depth buffer.
        /// </summary>
        public DepthStencilBuffer DepthStencilBuffer { get; set; }

        /// <summary>
        /// Whether the device is gone (never: it lives as long as the program).
        /// </summary>
        public bool IsDisposed
        {
            get { return false; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clears the render target (draws nothing).
        /// </summary>
        public void Clear(Color color)
        {
        }

        /// <summary>
        /// Clears the chosen buffers (draws nothing).
        /// </summary>
        public void Clear(ClearOptions options, Color color, float depth, int stencil)
        {
        }

        /// <summary>
        /// Sets the render target of a slot; null restores the back buffer. Setting slot 0 makes
        /// the viewport the whole of the target (or of the back buffer), as on the device.
        /// </summary>
        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        {
            if (renderTargetIndex == 0)
            {
                Viewport full = new Viewport();
                full.Width = renderTarget != null ? renderTarget.Width : presentationParameters.BackBufferWidth;
                full.Height = renderTarget != null ? renderTarget.Height : presentationParameters.BackBufferHeight;
                viewport = full;
            }
        }

        /// <summary>
        /// Copies the back buffer into a resolve texture (there are no pixels to copy).
        /// </summary>
        public void ResolveBackBuffer(ResolveTexture2D resolveTarget)
        {
        }

        /// <summary>
        /// Draws indexed primitives from the current buffers (draws nothing).
        /// </summary>
        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount)
        {
        }

        /// <summary>
        /// Draws indexed primitives from arrays (draws nothing).
        /// </summary>
        public void DrawUserIndexedPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int numVertices, int[] indexData, int indexOffset, int primitiveCount) where T : struct
        {
        }

        /// <summary>
        /// Draws primitives from an array (draws nothing).
        /// </summary>
        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct
        {
        }

        /// <summary>
        /// Shows the back buffer (there is nothing to show).
        /// </summary>
        public void Present()
        {
        }

        #endregion
    }

    /// <summary>
    /// The back buffer's settings.
    /// </summary>
    public class PresentationParameters
    {
        /// <summary>Width of the back buffer in pixels.</summary>
        public int BackBufferWidth { get; internal set; }

        /// <summary>Height of the back buffer in pixels.</summary>
        public int BackBufferHeight { get; internal set; }

        /// <summary>Pixel format of the back buffer.</summary>
        public SurfaceFormat BackBufferFormat { get; internal set; }
    }

    /// <summary>
    /// The area of the render target drawn into.
    /// </summary>
    public struct Viewport
    {
        /// <summary>Left edge in pixels.</summary>
        public int X { get; set; }

        /// <summary>Top edge in pixels.</summary>
        public int Y { get; set; }

        /// <summary>Width in pixels.</summary>
        public int Width { get; set; }

        /// <summary>Height in pixels.</summary>
        public int Height { get; set; }
    }

    /// <summary>
    /// The fixed-function render states the game sets.
    /// </summary>
    public class RenderState
    {
        /// <summary>Whether alpha blending is on.</summary>
        public bool AlphaBlendEnable { get; set; }

        /// <summary>Source blend factor.</summary>
        public Blend SourceBlend { get; set; }

        /// <summary>Destination blend factor.</summary>
        public Blend DestinationBlend { get; set; }

        /// <summary>Whether the alpha test is on.</summary>
        public bool AlphaTestEnable { get; set; }

        /// <summary>Comparison of the alpha test.</summary>
        public CompareFunction AlphaFunction { get; set; }

        /// <summary>Reference value of the alpha test.</summary>
        public int ReferenceAlpha { get; set; }

        /// <summary>Whether depth testing is on.</summary>
        public bool DepthBufferEnable { get; set; } = true;

        /// <summary>Whether depth writing is on.</summary>
        public bool DepthBufferWriteEnable { get; set; } = true;

        /// <summary>Whether points are drawn as textured sprites.</summary>
        public bool PointSpriteEnable { get; set; }

        /// <summary>Largest point sprite size in pixels.</summary>
        public float PointSizeMax { get; set; } = 64.0f;

        /// <summary>Which faces are culled.</summary>
        public CullMode CullMode { get; set; } = CullMode.CullCounterClockwiseFace;
    }

    /// <summary>
    /// One texture sampler's state.
    /// </summary>
    public class SamplerState
    {
        /// <summary>Addressing along U.</summary>
        public TextureAddressMode AddressU { get; set; }

        /// <summary>Addressing along V.</summary>
        public TextureAddressMode AddressV { get; set; }

        /// <summary>Minification filter.</summary>
        public TextureFilter MinFilter { get; set; }

        /// <summary>Magnification filter.</summary>
        public TextureFilter MagFilter { get; set; }

        /// <summary>Mipmap filter.</summary>
        public TextureFilter MipFilter { get; set; }

        /// <summary>Largest anisotropy.</summary>
        public int MaxAnisotropy { get; set; }
    }

    /// <summary>
    /// The device's samplers, by index.
    /// </summary>
    public class SamplerStateCollection
    {
        private readonly SamplerState[] states = new SamplerState[16];

        /// <summary>
        /// The sampler at an index.
        /// </summary>
        public SamplerState this[int index]
        {
            get
            {
                if (states[index] == null)
                {
                    states[index] = new SamplerState();
                }
                return states[index];
            }
        }
    }

    /// <summary>
    /// One user clip plane.
    /// </summary>
    public class ClipPlane
    {
        /// <summary>The plane.</summary>
        public Plane Plane { get; set; }

        /// <summary>Whether clipping by it is on.</summary>
        public bool IsEnabled { get; set; }
    }

    /// <summary>
    /// The device's clip planes, by index.
    /// </summary>
    public class ClipPlaneCollection
    {
        private readonly ClipPlane[] planes = new ClipPlane[6];

        /// <summary>
        /// The clip plane at an index.
        /// </summary>
        public ClipPlane this[int index]
        {
            get
            {
                if (planes[index] == null)
                {
                    planes[index] = new ClipPlane();
                }
                return planes[index];
            }
        }
    }

    /// <summary>
    /// One vertex stream: nothing is drawn, so nothing reads it.
    /// </summary>
    public class VertexStream
    {
        /// <summary>
        /// Sets the buffer the stream reads.
        /// </summary>
        public void SetSource(VertexBuffer vertexBuffer, int offsetInBytes, int vertexStride)
        {
        }
    }

    /// <summary>
    /// The device's vertex streams, by index.
    /// </summary>
    public class VertexStreamCollection
    {
        private readonly VertexStream[] streams = new VertexStream[16];

        /// <summary>
        /// The stream at an index.
        /// </summary>
        public VertexStream this[int index]
        {
            get
            {
                if (streams[index] == null)
                {
                    streams[index] = new VertexStream();
                }
                return streams[index];
            }
        }
    }
}
