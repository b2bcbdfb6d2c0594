// Stand-in for XNA 3.1: Microsoft.Xna.Framework.BoundingBox (the members the game calls).
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// An axis-aligned box between two corners.
    /// </summary>
    [Serializable]
    public struct BoundingBox : IEquatable<BoundingBox>
    {
        public Vector3 Min;
        public Vector3 Max;

        public BoundingBox(Vector3 min, Vector3 max)
        {
            Min = min;
            Max = max;
        }

        public static bool operator ==(BoundingBox a, BoundingBox b)
        {
            return a.Min == b.Min && a.Max == b.Max;
        }

        public static bool operator !=(BoundingBox a, BoundingBox b)
        {
            return !(a == b);
        }

        public bool Equals(BoundingBox other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is BoundingBox && this == (BoundingBox)obj;
        }

        public override int GetHashCode()
        {
            return Min.GetHashCode() ^ Max.GetHashCode();
        }
    }
}
