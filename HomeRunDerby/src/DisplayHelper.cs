/*
 * Turns game values into the words players read on screen. GetFriendlyController gives the number
 * of a controller as its ring of light shows it: PlayerIndex.One is controller 1, Four is 4.
 */
#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace HomeRunDerby.Services
{
    /// <summary>
    /// Helpers that format values for display.
    /// </summary>
    public static class DisplayHelper
    {
        /// <summary>
        /// Gets the controller's number as the player reads it on the controller.
        /// </summary>
        /// <param name="playerIndex">The controller.</param>
        /// <returns>"1" for PlayerIndex.One up to "4" for PlayerIndex.Four.</returns>
        public static string GetFriendlyController(PlayerIndex playerIndex)
        {
            // PlayerIndex counts from zero, the ring of light from one.
            return ((int)playerIndex + 1).ToString();
        }
    }
}
