// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Plane (the members the game calls).
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A plane: the points p with Dot(Normal, p) + D == 0.
    /// </summary>
    [Serializable]
    public struct Plane
    {
        public Vector3 Normal;
        public float D;

        public Plane(Vector3 normal, float d)
        {
            Normal = normal;
            D = d;
        }

        public Plane(float a, float b, float c, float d)
        {
            Normal = new Vector3(a, b, c);
            D = d;
        }

        internal System.Numerics.Plane ToNumerics()
        {
            return new System.Numerics.Plane(Normal.ToNumerics(), D);
        }

        internal static Plane FromNumerics(System.Numerics.Plane value)
        {
            return new Plane(Vector3.FromNumerics(value.Normal), value.D);
        }

        /// <summary>
        /// Signed distance-like value of a point against the plane (Normal . point + D).
        /// </summary>
        internal float DotCoordinate(Vector3 value)
        {
            return Vector3.Dot(Normal, value) + D;
        }

        /// <summary>
        /// Transforms a normalized plane by a matrix (by the inverse transpose, as planes transform).
        /// </summary>
        public static Plane Transform(Plane plane, Matrix matrix)
        {
            return FromNumerics(System.Numerics.Plane.Transform(plane.ToNumerics(), matrix.ToNumerics()));
        }
    }
}
