// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Input.Keyboard, KeyboardState and Keys (the console has no keyboard here: no keys are down).

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// The chatpad keyboard; it reports no keys down.
    /// </summary>
    public static class Keyboard
    {
        /// <summary>The keyboard state of a controller: no keys down.</summary>
        public static KeyboardState GetState(PlayerIndex playerIndex)
        {
            return new KeyboardState();
        }
    }

    /// <summary>
    /// The state of a keyboard: no keys down.
    /// </summary>
    public struct KeyboardState
    {
    }

    /// <summary>
    /// The keys the game maps to controller buttons.
    /// </summary>
    public enum Keys
    {
        None = 0,
        PageUp = 33,
        PageDown = 34,
        End = 35,
        Home = 36,
        Left = 37,
        Up = 38,
        Right = 39,
        Down = 40,
        Insert = 45,
        Delete = 46,
        A = 65,
        D = 68,
        E = 69,
        F = 70,
        G = 71,
        O = 79,
        P = 80,
        Q = 81,
        S = 83,
        T = 84,
        U = 85,
        V = 86,
        W = 87,
        Y = 89,
        LeftShift = 160,
        RightShift = 161,
        LeftControl = 162,
        RightControl = 163
    }
}
