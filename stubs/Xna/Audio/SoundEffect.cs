// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Audio.SoundEffect (a silent sound; nothing is heard).
using System;

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// A loaded sound. The stand-in has no audio output, so every sound is silent.
    /// </summary>
    public sealed class SoundEffect : IDisposable
    {
        #region Initialization
        /// <summary>
        /// The blank sound the content manager makes for a sound asset.
        /// </summary>
        private SoundEffect()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Plays the sound once at the given volume, pitch and pan. Silent here; returns whether
        /// the sound was started, as XNA does.
        /// </summary>
        public bool Play(float volume, float pitch, float pan)
        {
            return true;
        }

        /// <summary>
        /// A new instance of this sound that can be played, paused, looped and stopped.
        /// </summary>
        public SoundEffectInstance CreateInstance()
        {
            return new SoundEffectInstance();
        }

        /// <summary>
        /// Releases the sound.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
