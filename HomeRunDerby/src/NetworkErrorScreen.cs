/*
 * Message box that reports a failed network operation to Player 1. The message is picked by the
 * kind of exception: a missing privilege gets a plain explanation, any other error shows the
 * exception's own text. A or B closes it, as for any message box.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace HomeRunDerby
{
    /// <summary>
    /// A message box that tells the player a network error happened.
    /// </summary>
    class NetworkErrorScreen : MessageBoxScreen
    {
        #region Initialization

        /// <summary>
        /// Creates the box for the given error.
        /// </summary>
        /// <param name="exception">The error the network operation threw.</param>
        public NetworkErrorScreen(Exception exception)
            : base(GetErrorMessage(exception), false, DerbyGame.Player1)
        {
        }

        /// <summary>
        /// Builds the text shown for an error.
        /// </summary>
        private static string GetErrorMessage(Exception exception)
        {
            if (exception is GamerPrivilegeException)
            {
                return "You do not have permission to play online." + Environment.NewLine +
                    "Sign in with an Xbox LIVE account that is" + Environment.NewLine +
                    "allowed to play online and try again.";
            }

            // Breaks the sentences of the error onto lines of their own, as the other error
            // boxes of the game do.
            return "A network error has occurred." + Environment.NewLine +
                exception.Message.Replace(". ", "." + Environment.NewLine);
        }

        #endregion
    }
}
