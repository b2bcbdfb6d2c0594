// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Vector4 (the members the game calls).
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A four-component vector of floats.
    /// </summary>
    [Serializable]
    public struct Vector4
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vector4(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        public Vector4(Vector3 value, float w)
        {
            X = value.X;
            Y = value.Y;
            Z = value.Z;
            W = w;
        }
    }
}
