#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace HomeRunDerby
{
    /// <summary>
    /// Holds a GamePadHelper for each of the four players.
    /// </summary>
    public class GamePads
    {
        #region Fields

        GamePadHelper[] gamePads = new GamePadHelper[4] {
            new GamePadHelper(PlayerIndex.One),
            new GamePadHelper(PlayerIndex.Two),
            new GamePadHelper(PlayerIndex.Three),
            new GamePadHelper(PlayerIndex.Four) };

        #endregion

        public GamePadHelper this[PlayerIndex player]
        {
            get { return gamePads[(int)player]; }
        }

        #region User Methods

        /// <summary>
        /// Update the state of the gamepads
        /// </summary>
        /// <param name="game">The Game object, to retrieve time information.</param>
        /// <param name="keyState">State of the keyboard</param>
        /// <param name="gameTime">gameTime object</param>
        public void Update(Game game, KeyboardState keyState, GameTime gameTime)
        {
            // Update each gamepad:
            foreach (GamePadHelper pad in this.gamePads)
                pad.Update(game, keyState, gameTime);
        }
        #endregion
    }
}
