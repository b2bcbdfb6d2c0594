// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Content.ContentReader (reads an asset file; nested XNA objects come out blank).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>
    /// A binary reader over an asset file, handed to a ContentTypeReader.
    /// </summary>
    public sealed class ContentReader : BinaryReader
    {
        internal ContentReader(Stream input)
            : base(input)
        {
        }

        /// <summary>
        /// A nested object of the asset: the blank placeholder of its type; no bytes are read.
        /// </summary>
        public T ReadObject<T>()
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }
}
