// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Audio.SoundEffectInstance and SoundState (silent
// playback that keeps its state and volume).

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// Where an instance is in its playback.
    /// </summary>
    public enum SoundState
    {
        Playing,
        Paused,
        Stopped
    }

    /// <summary>
    /// One playback of a sound. Silent: it only keeps its state and volume. A silent sound has no
    /// length, so it plays until stopped.
    /// </summary>
    public sealed class SoundEffectInstance
    {
        #region Fields
        private SoundState state = SoundState.Stopped;
        private float volume = 1.0f;
        private bool isLooped;
        #endregion

        #region Properties
        /// <summary>Playing, paused or stopped.</summary>
        public SoundState State
        {
            get { return state; }
        }

        /// <summary>Volume from 0 to 1.</summary>
        public float Volume
        {
            get { return volume; }
            set { volume = MathHelper.Clamp(value, 0.0f, 1.0f); }
        }

        /// <summary>Whether the sound repeats.</summary>
        public bool IsLooped
        {
            get { return isLooped; }
            set { isLooped = value; }
        }
        #endregion

        #region Initialization
        internal SoundEffectInstance()
        {
        }
        #endregion

        #region Methods
        /// <summary>Starts (or restarts) playback.</summary>
        public void Play()
        {
            state = SoundState.Playing;
        }

        /// <summary>Stops playback.</summary>
        public void Stop()
        {
            state = SoundState.Stopped;
        }

        /// <summary>Continues a paused playback; a stopped one starts again.</summary>
        public void Resume()
        {
            state = SoundState.Playing;
        }
        #endregion
    }
}
