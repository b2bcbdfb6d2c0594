// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Content.ContentTypeReader<T> (the base of the readers of non-XNA asset types).

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>
    /// Reads an asset of type T from its file. ContentManager finds the non-abstract subclass for T
    /// in the loaded assemblies.
    /// </summary>
    public abstract class ContentTypeReader<T>
    {
        /// <summary>
        /// Makes the asset from the reader over its file.
        /// </summary>
        protected internal abstract T Read(ContentReader input, T existingInstance);
    }
}
