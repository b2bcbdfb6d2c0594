// Stand-in for XNA 3.1: vertex and index buffers and vertex declarations. The buffers really hold
// the bytes given to SetData, so GetData returns them; drawing from them does nothing.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Bytes of a buffer, written and read as arrays of any plain struct.
    /// </summary>
    internal sealed class BufferData
    {
        private readonly byte[] bytes;

        /// <summary>
        /// A buffer of the given size, zeroed.
        /// </summary>
        public BufferData(int sizeInBytes)
        {
            bytes = new byte[sizeInBytes];
        }

        /// <summary>
        /// Writes elementCount elements of data, from startIndex, at a byte offset.
        /// </summary>
        public void Write<T>(int offsetInBytes, T[] data, int startIndex, int elementCount) where T : struct
        {
            Span<byte> source = MemoryMarshal.AsBytes(new Span<T>(data, startIndex, elementCount));
            if (offsetInBytes < 0 || offsetInBytes + source.Length > bytes.Length)
            {
                throw new ArgumentOutOfRangeException("data", "The data does not fit in the buffer.");
            }
            source.CopyTo(new Span<byte>(bytes, offsetInBytes, source.Length));
        }

        /// <summary>
        /// Reads elementCount elements into data, from startIndex, from a byte offset.
        /// </summary>
        public void Read<T>(int offsetInBytes, T[] data, int startIndex, int elementCount) where T : struct
        {
            Span<byte> target = MemoryMarshal.AsBytes(new Span<T>(data, startIndex, elementCount));
            if (offsetInBytes < 0 || offsetInBytes + target.Length > bytes.Length)
            {
                throw new ArgumentOutOfRangeException("data", "The buffer does not hold that much data.");
            }
            new Span<byte>(bytes, offsetInBytes, target.Length).CopyTo(target);
        }
    }

    /// <summary>
    /// A buffer of vertices.
    /// </summary>
    public class VertexBuffer
    {
        #region Fields

        private readonly BufferData data;

        #endregion

        #region Initialization

        /// <summary>
        /// A vertex buffer of the given size in bytes.
        /// </summary>
        public VertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage)
        {
            data = new BufferData(sizeInBytes);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes vertices at the start of the buffer.
        /// </summary>
        public void SetData<T>(T[] data) where T : struct
        {
            this.data.Write(0, data, 0, data.Length);
        }

        /// <summary>
        /// Reads vertices from the start of the buffer.
        /// </summary>
        public void GetData<T>(T[] data) where T : struct
        {
            this.data.Read(0, data, 0, data.Length);
        }

        /// <summary>
        /// Releases the buffer; the stand-in holds no graphics memory.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }

    /// <summary>
    /// A buffer of 16- or 32-bit indices.
    /// </summary>
    public class IndexBuffer
    {
        #region Fields

        private readonly BufferData data;

        #endregion

        #region Initialization

        /// <summary>
        /// An index buffer of elementCount indices of the given type (short, ushort, int or uint).
        /// </summary>
        public IndexBuffer(GraphicsDevice graphicsDevice, Type indexType, int elementCount, BufferUsage usage)
        {
            int size = Marshal.SizeOf(indexType);
            if (size != 2 && size != 4)
            {
                throw new ArgumentException("Indices must be 16 or 32 bits.", "indexType");
            }
            data = new BufferData(size * elementCount);
            IndexElementSize = size == 2 ? IndexElementSize.SixteenBits : IndexElementSize.ThirtyTwoBits;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Whether the indices are 16 or 32 bits.
        /// </summary>
        public IndexElementSize IndexElementSize { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Writes indices at the start of the buffer.
        /// </summary>
        public void SetData<T>(T[] data) where T : struct
        {
            this.data.Write(0, data, 0, data.Length);
        }

        /// <summary>
        /// Reads indices from the start of the buffer.
        /// </summary>
        public void GetData<T>(T[] data) where T : struct
        {
            this.data.Read(0, data, 0, data.Length);
        }

        /// <summary>
        /// Releases the buffer; the stand-in holds no graphics memory.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }

    /// <summary>
    /// One element of a vertex: where it is and what it means. Nothing here reads it back.
    /// </summary>
    public struct VertexElement
    {
        /// <summary>
        /// An element in a stream at a byte offset.
        /// </summary>
        public VertexElement(short stream, short offset, VertexElementFormat elementFormat, VertexElementMethod elementMethod, VertexElementUsage elementUsage, byte usageIndex)
        {
        }
    }

    /// <summary>
    /// The layout of a vertex.
    /// </summary>
    public class VertexDeclaration
    {
        /// <summary>
        /// A declaration of the given elements.
        /// </summary>
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
        {
            if (elements == null || elements.Length == 0)
            {
                throw new ArgumentNullException("elements");
            }
        }
    }
}
