// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Quaternion (the members the game calls).
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A rotation as a quaternion (X, Y, Z vector part, W scalar part).
    /// </summary>
    [Serializable]
    public struct Quaternion
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Quaternion(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        internal System.Numerics.Quaternion ToNumerics()
        {
            return new System.Numerics.Quaternion(X, Y, Z, W);
        }

        internal static Quaternion FromNumerics(System.Numerics.Quaternion value)
        {
            return new Quaternion(value.X, value.Y, value.Z, value.W);
        }

        public void Normalize()
        {
            this = FromNumerics(System.Numerics.Quaternion.Normalize(ToNumerics()));
        }

        /// <summary>
        /// Spherical interpolation from quaternion1 (amount 0) to quaternion2 (amount 1).
        /// </summary>
        public static Quaternion Slerp(Quaternion quaternion1, Quaternion quaternion2, float amount)
        {
            return FromNumerics(System.Numerics.Quaternion.Slerp(quaternion1.ToNumerics(), quaternion2.ToNumerics(), amount));
        }
    }
}
