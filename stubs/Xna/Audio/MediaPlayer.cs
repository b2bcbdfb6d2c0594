// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Media.MediaPlayer and MediaState (silent music
// playback that keeps its state and volume).

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// Where the media player is in its playback.
    /// </summary>
    public enum MediaState
    {
        Stopped,
        Playing,
        Paused
    }

    /// <summary>
    /// Plays songs. Silent here: it keeps the song, its state, volume and repeat setting. The game
    /// always has control (no music of the player's own is playing).
    /// </summary>
    public static class MediaPlayer
    {
        #region Fields
        private static MediaState state = MediaState.Stopped;
        private static float volume = 1.0f;
        private static bool isRepeating;
        #endregion

        #region Properties
        /// <summary>Whether the game may play its own music: always, here.</summary>
        public static bool GameHasControl
        {
            get { return true; }
        }

        /// <summary>Music volume from 0 to 1.</summary>
        public static float Volume
        {
            get { return volume; }
            set { volume = MathHelper.Clamp(value, 0.0f, 1.0f); }
        }

        /// <summary>Whether the song starts again when it ends.</summary>
        public static bool IsRepeating
        {
            get { return isRepeating; }
            set { isRepeating = value; }
        }

        /// <summary>Playing, paused or stopped.</summary>
        public static MediaState State
        {
            get { return state; }
        }
        #endregion

        #region Methods
        /// <summary>Starts playing the song.</summary>
        public static void Play(Song song)
        {
            state = MediaState.Playing;
        }

        /// <summary>Stops the music.</summary>
        public static void Stop()
        {
            state = MediaState.Stopped;
        }
        #endregion
    }
}
