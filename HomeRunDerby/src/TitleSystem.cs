/*
 * Maps title values to display records for the GUI and tracks which titles a player holds.
 * GetDisplay fills a name and an unlock description only for titles it has a case for.
 * HasUnlockedTitle treats Title.Default as always held and otherwise scans the player's
 * UnlockedTitles list. UnlockTitle runs that check first, so each title is added to the list at
 * most once.
 */
namespace HomeRunDerby
{
    /// <summary>
    /// This class is responsible for managing the display and unlocking
    /// of titles within the game.
    /// </summary>
    public class TitleSystem
    {
        /// <summary>
        /// Returns the display of the given title for use by the GUI.
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        public TitleDisplay GetDisplay(Title title)
        {
            TitleDisplay display = new TitleDisplay();

            // Build this display.
            display.Title = title;
            // Only PlayerRookie gets text here. Every other value, including Default, returns a
            // display whose Title is set but whose Name and UnlockDescription are whatever
            // TitleDisplay starts with.
            switch (title)
            {
                case Title.PlayerRookie:
                    display.Name = "Rookie";
                    display.UnlockDescription = "Home Run Rookie";
                    break;
                default:
                    // Do nothing with this title.
                    break;
            }

            // Return this title display.
            return display;
        }

        /// <summary>
        /// Returns the title displays for the given player.
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        public System.Collections.Generic.List<TitleDisplay> GetTitleDisplays(Player player)
        {
            System.Collections.Generic.List<TitleDisplay> displays = new System.Collections.Generic.List<TitleDisplay>();

            return displays;
        }

        /// <summary>
        /// Returns true if this player has unlocked the given title.
        /// </summary>
        /// <param name="player"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public bool HasUnlockedTitle(Player player, Title title)
        {
            // Default is answered before the list is read, so it never has to be stored, and
            // UnlockTitle on Default always returns false without adding it.
            if (title == Title.Default)
            {
                // The player automatically gets the default title.
                return true;
            }
            else
            {
                // Check for this title.
                foreach (Title titleUnlocked in player.UnlockedTitles)
                {
                    if (titleUnlocked == title)
                    {
                        return true;
                    }
                }

                // This player has not unlocked this title.
                return false;
            }
        }

        /// <summary>
        /// Unlocks the title for this player.
        /// </summary>
        /// <param name="player"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public bool UnlockTitle(Player player, Title title)
        {
            // Returns false and leaves the list untouched when the title is already held. True
            // means the title was just appended, so callers can use the result to react to a new
            // unlock only once.
            if (this.HasUnlockedTitle(player, title))
            {
                // This title has already been unlocked.
                return false;
            }
            else
            {
                // Unlock this title for the given player.
                player.UnlockedTitles.Add(title);
                return true;
            }
        }
    }
}
