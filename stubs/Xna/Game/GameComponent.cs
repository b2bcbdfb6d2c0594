// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GameComponent (an updated member of Game.Components).
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A part of the game that is initialized with it and updated every frame while enabled.
    /// </summary>
    public class GameComponent : IGameComponent, IUpdateable, IDisposable
    {
        #region Fields
        private Game game;
        private bool enabled = true;
        private int updateOrder;
        #endregion

        #region Properties
        /// <summary>The game this component belongs to.</summary>
        public Game Game
        {
            get { return game; }
        }

        /// <summary>Whether the game calls Update.</summary>
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    OnEnabledChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>Order among the updated components, lowest first.</summary>
        public int UpdateOrder
        {
            get { return updateOrder; }
            set { updateOrder = value; }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// A component of the given game.
        /// </summary>
        public GameComponent(Game game)
        {
            this.game = game;
        }

        /// <summary>
        /// Called by the game when it initializes its components, or when this one is added later.
        /// </summary>
        public virtual void Initialize()
        {
        }
        #endregion

        #region Update
        /// <summary>
        /// Advances the component by one frame.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Called when Enabled changes.
        /// </summary>
        protected virtual void OnEnabledChanged(object sender, EventArgs args)
        {
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases the component.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases what the component holds.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion
    }
}
