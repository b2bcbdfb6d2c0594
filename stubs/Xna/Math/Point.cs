// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Point (the members the game calls).
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A point of integer coordinates.
    /// </summary>
    [Serializable]
    public struct Point
    {
        public int X;
        public int Y;

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
