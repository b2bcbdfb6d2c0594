// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GamerServices.GamerPresence and GamerPresenceMode
// (what a profile shows it is doing; kept, shown to nobody).

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The presence modes the game uses.
    /// </summary>
    public enum GamerPresenceMode
    {
        None,
        AtMenu,
        Score
    }

    /// <summary>
    /// What a profile shows others it is doing, with a number for modes that carry one.
    /// </summary>
    public sealed class GamerPresence
    {
        private GamerPresenceMode presenceMode;
        private int presenceValue;

        internal GamerPresence()
        {
        }

        /// <summary>The shown mode.</summary>
        public GamerPresenceMode PresenceMode
        {
            get { return presenceMode; }
            set { presenceMode = value; }
        }

        /// <summary>The number shown with the mode (a score, a level).</summary>
        public int PresenceValue
        {
            get { return presenceValue; }
            set { presenceValue = value; }
        }
    }
}
