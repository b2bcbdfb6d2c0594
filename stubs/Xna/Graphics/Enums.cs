// Stand-in for XNA 3.1: the enumerations of Microsoft.Xna.Framework.Graphics that the game names.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    #region Device and surfaces

    /// <summary>
    /// Pixel format of a surface.
    /// </summary>
    public enum SurfaceFormat
    {
        Color = 1,
    }

    /// <summary>
    /// Depth and stencil format of a depth buffer.
    /// </summary>
    public enum DepthFormat
    {
        Depth24Stencil8 = 1,
    }

    /// <summary>
    /// Multisampling of a surface.
    /// </summary>
    public enum MultiSampleType
    {
        None = 0,
    }

    /// <summary>
    /// What happens to a render target's contents when it is set.
    /// </summary>
    public enum RenderTargetUsage
    {
        DiscardContents = 0,
    }

    /// <summary>
    /// Which buffers GraphicsDevice.Clear clears.
    /// </summary>
    [Flags]
    public enum ClearOptions
    {
        Target = 1,
        DepthBuffer = 2,
    }

    /// <summary>
    /// Lowest shader model a device must support.
    /// </summary>
    public enum ShaderProfile
    {
        PS_2_0,
        VS_1_1,
    }

    #endregion

    #region Render and sampler states

    /// <summary>
    /// Comparison used by the alpha test.
    /// </summary>
    public enum CompareFunction
    {
        Greater,
    }

    /// <summary>
    /// Which faces are culled.
    /// </summary>
    public enum CullMode
    {
        None,
        CullCounterClockwiseFace,
    }

    /// <summary>
    /// Blend factor.
    /// </summary>
    public enum Blend
    {
        One,
        SourceAlpha,
        InverseSourceAlpha,
    }

    /// <summary>
    /// Texture filtering.
    /// </summary>
    public enum TextureFilter
    {
        Linear,
        Anisotropic,
    }

    /// <summary>
    /// Texture addressing outside 0..1.
    /// </summary>
    public enum TextureAddressMode
    {
        Wrap,
        Clamp,
    }

    #endregion

    #region Vertices and primitives

    /// <summary>
    /// Kind of primitive drawn.
    /// </summary>
    public enum PrimitiveType
    {
        PointList,
        TriangleList,
        TriangleStrip,
    }

    /// <summary>
    /// How a buffer is used.
    /// </summary>
    [Flags]
    public enum BufferUsage
    {
        None = 0,
        WriteOnly = 8,
    }

    /// <summary>
    /// Size of the indices in an index buffer.
    /// </summary>
    public enum IndexElementSize
    {
        SixteenBits,
        ThirtyTwoBits,
    }

    /// <summary>
    /// Data type of a vertex element.
    /// </summary>
    public enum VertexElementFormat
    {
        Single,
        Vector2,
        Vector3,
        Color,
    }

    /// <summary>
    /// Tessellation method of a vertex element.
    /// </summary>
    public enum VertexElementMethod
    {
        Default,
    }

    /// <summary>
    /// Shader meaning of a vertex element.
    /// </summary>
    public enum VertexElementUsage
    {
        Position,
        Normal,
        TextureCoordinate,
        Color,
    }

    #endregion

    #region Sprites

    /// <summary>
    /// Blending of a sprite batch.
    /// </summary>
    public enum SpriteBlendMode
    {
        None,
        AlphaBlend,
        Additive,
    }

    /// <summary>
    /// Sorting of a sprite batch.
    /// </summary>
    public enum SpriteSortMode
    {
        Immediate,
        Deferred,
    }

    /// <summary>
    /// Whether drawing saves and restores the device state.
    /// </summary>
    public enum SaveStateMode
    {
        None,
        SaveState,
    }

    /// <summary>
    /// Mirroring of a sprite.
    /// </summary>
    [Flags]
    public enum SpriteEffects
    {
        None = 0,
        FlipHorizontally = 1,
        FlipVertically = 2,
    }

    #endregion
}
