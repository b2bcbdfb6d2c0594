// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GamerServices.GamerServicesComponent (the game
// component that runs gamer services; the stand-in's services need no pumping).

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Makes gamer services available to the game.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
