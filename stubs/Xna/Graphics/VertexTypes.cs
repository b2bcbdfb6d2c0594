// Stand-in for XNA 3.1: the built-in vertex structures the game uses, with their layouts.
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A vertex with a position and a texture coordinate.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VertexPositionTexture
    {
        /// <summary>The position.</summary>
        public Vector3 Position;

        /// <summary>The texture coordinate.</summary>
        public Vector2 TextureCoordinate;

        /// <summary>Bytes per vertex.</summary>
        public const int SizeInBytes = 20;

        /// <summary>The layout: position then texture coordinate.</summary>
        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0),
        };

        /// <summary>
        /// A vertex at a position with a texture coordinate.
        /// </summary>
        public VertexPositionTexture(Vector3 position, Vector2 textureCoordinate)
        {
            Position = position;
            TextureCoordinate = textureCoordinate;
        }
    }
}
