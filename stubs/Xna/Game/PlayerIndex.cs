// Stand-in for XNA 3.1: Microsoft.Xna.Framework.PlayerIndex (the four controller slots).

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Names one of the four controllers.
    /// </summary>
    public enum PlayerIndex
    {
        One = 0,
        Two = 1,
        Three = 2,
        Four = 3
    }
}
