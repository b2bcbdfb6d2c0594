// Stand-in for XNA 3.1: the component interfaces of Microsoft.Xna.Framework (IGameComponent, IUpdateable, IDrawable).

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A member of Game.Components.
    /// </summary>
    public interface IGameComponent
    {
        /// <summary>Called once when the game initializes the component.</summary>
        void Initialize();
    }

    /// <summary>
    /// Something the game updates every frame while it is enabled.
    /// </summary>
    public interface IUpdateable
    {
        /// <summary>Whether Update is called.</summary>
        bool Enabled { get; }

        /// <summary>Order among the updated components, lowest first.</summary>
        int UpdateOrder { get; }

        /// <summary>Advances the object by one frame.</summary>
        void Update(GameTime gameTime);
    }

    /// <summary>
    /// Something the game draws every frame while it is visible.
    /// </summary>
    public interface IDrawable
    {
        /// <summary>Whether Draw is called.</summary>
        bool Visible { get; }

        /// <summary>Order among the drawn components, lowest first.</summary>
        int DrawOrder { get; }

        /// <summary>Draws the object.</summary>
        void Draw(GameTime gameTime);
    }
}
