// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Rectangle (the members the game calls).
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// An integer rectangle: top-left corner, width and height.
    /// </summary>
    [Serializable]
    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public int Left { get { return X; } }
        public int Right { get { return X + Width; } }
        public int Top { get { return Y; } }
        public int Bottom { get { return Y + Height; } }
        public Point Center { get { return new Point(X + Width / 2, Y + Height / 2); } }
    }
}
