/*
 * Plain data for the title screen: a title, its display name, how to unlock it, and whether the
 * player has unlocked it.
 */
namespace HomeRunDerby
{
    /// <summary>
    /// This class is used during the title selection screen to display information about
    /// a title.  It also provides information about whether or not the title has been
    /// unlocked by the player.
    /// </summary>
    public class TitleDisplay
    {
        public Title Title;
        public string Name;
        public string UnlockDescription;
        public bool Unlocked;
    }
}
