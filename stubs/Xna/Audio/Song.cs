// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Media.Song (a silent song of no length).
using System;

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// A piece of music. The stand-in's songs are silent and last no time.
    /// </summary>
    public sealed class Song : IDisposable
    {
        #region Initialization
        /// <summary>
        /// The blank song the content manager makes for a song asset.
        /// </summary>
        private Song()
        {
        }
        #endregion

        #region Properties
        /// <summary>How long the song lasts: nothing, for a silent song.</summary>
        public TimeSpan Duration
        {
            get { return TimeSpan.Zero; }
        }
        #endregion

        #region Methods
        /// <summary>Releases the song.</summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
