// Stand-in for XNA 3.1: Microsoft.Xna.Framework.DrawableGameComponent (a component that also draws).
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A component that loads content when initialized and is drawn every frame while visible.
    /// </summary>
    public class DrawableGameComponent : GameComponent, IDrawable
    {
        #region Fields
        private bool visible = true;
        private int drawOrder;
        private bool contentLoaded;
        #endregion

        #region Properties
        /// <summary>The game's graphics device.</summary>
        public GraphicsDevice GraphicsDevice
        {
            get { return Game.GraphicsDevice; }
        }

        /// <summary>Whether the game calls Draw.</summary>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        /// <summary>Order among the drawn components, lowest first.</summary>
        public int DrawOrder
        {
            get { return drawOrder; }
            set { drawOrder = value; }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// A drawable component of the given game.
        /// </summary>
        public DrawableGameComponent(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Initializes the component and, the first time, loads its content.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            if (!contentLoaded)
            {
                contentLoaded = true;
                LoadContent();
            }
        }

        /// <summary>
        /// Loads the component's content.
        /// </summary>
        protected virtual void LoadContent()
        {
        }
        #endregion

        #region Draw
        /// <summary>
        /// Draws the component.
        /// </summary>
        public virtual void Draw(GameTime gameTime)
        {
        }
        #endregion
    }
}
