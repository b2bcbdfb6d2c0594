// Stand-in for XNA 3.1: Microsoft.Xna.Framework.BoundingBox (the members the game calls).
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// An axis-aligned box between two corners.
    /// </summary>
    [Serializable]
    public struct BoundingBox
    {
        public Vector3 Min;
        public Vector3 Max;

        public BoundingBox(Vector3 min, Vector3 max)
        {
            Min = min;
            Max = max;
        }
    }
}
