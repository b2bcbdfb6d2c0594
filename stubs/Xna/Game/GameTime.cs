// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GameTime (the time values handed to Update and Draw).
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Snapshot of the game clock for one frame.
    /// </summary>
    public class GameTime
    {
        #region Fields
        private TimeSpan totalRealTime;
        private TimeSpan elapsedRealTime;
        private TimeSpan totalGameTime;
        private TimeSpan elapsedGameTime;
        #endregion

        #region Properties
        /// <summary>Real time since the game started.</summary>
        public TimeSpan TotalRealTime
        {
            get { return totalRealTime; }
        }

        /// <summary>Real time since the last frame.</summary>
        public TimeSpan ElapsedRealTime
        {
            get { return elapsedRealTime; }
        }

        /// <summary>Game time since the game started.</summary>
        public TimeSpan TotalGameTime
        {
            get { return totalGameTime; }
        }

        /// <summary>Game time since the last frame.</summary>
        public TimeSpan ElapsedGameTime
        {
            get { return elapsedGameTime; }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// A clock at zero.
        /// </summary>
        public GameTime()
        {
        }

        /// <summary>
        /// A clock with the given values.
        /// </summary>
        public GameTime(TimeSpan totalRealTime, TimeSpan elapsedRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            this.totalRealTime = totalRealTime;
            this.elapsedRealTime = elapsedRealTime;
            this.totalGameTime = totalGameTime;
            this.elapsedGameTime = elapsedGameTime;
        }
        #endregion
    }
}
