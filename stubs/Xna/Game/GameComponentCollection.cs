// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GameComponentCollection (Game.Components).
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// The components of a game; tells the game of each one added.
    /// </summary>
    public sealed class GameComponentCollection : Collection<IGameComponent>
    {
        #region Fields
        private Game game;
        #endregion

        internal GameComponentCollection(Game game)
        {
            this.game = game;
        }

        /// <summary>
        /// Adds a component and lets the game initialize it.
        /// </summary>
        protected override void InsertItem(int index, IGameComponent item)
        {
            base.InsertItem(index, item);
            game.ComponentAdded(item);
        }
    }
}
