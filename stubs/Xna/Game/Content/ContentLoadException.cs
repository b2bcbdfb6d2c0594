// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Content.ContentLoadException (an asset could not be loaded).
using System;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>
    /// Thrown when an asset is missing or is not of the type asked for.
    /// </summary>
    public class ContentLoadException : Exception
    {
        /// <summary>An exception with a message.</summary>
        public ContentLoadException(string message)
            : base(message)
        {
        }
    }
}
