// Stand-in for XNA 3.1: Microsoft.Xna.Framework.BoundingFrustum (the members the game calls).
// The six planes come from a view * projection matrix (row vectors, clip z in [0, w]).
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// The volume seen through a view * projection matrix, as six planes.
    /// </summary>
    public class BoundingFrustum
    {
        private Matrix matrix;

        /// <summary>
        /// The planes with their normals pointing into the frustum: near, far, left, right, top, bottom.
        /// </summary>
        private readonly Plane[] planes = new Plane[6];

        public BoundingFrustum(Matrix value)
        {
            Matrix = value;
        }

        /// <summary>
        /// The view * projection matrix; setting it rebuilds the planes.
        /// </summary>
        public Matrix Matrix
        {
            get { return matrix; }
            set
            {
                matrix = value;
                Matrix m = value;
                // A point p is inside when its clip coordinates (p * M) meet 0 <= z <= w, -w <= x <= w,
                // -w <= y <= w; each inequality is a plane over columns of M.
                planes[0] = MakePlane(m.M13, m.M23, m.M33, m.M43);
                planes[1] = MakePlane(m.M14 - m.M13, m.M24 - m.M23, m.M34 - m.M33, m.M44 - m.M43);
                planes[2] = MakePlane(m.M14 + m.M11, m.M24 + m.M21, m.M34 + m.M31, m.M44 + m.M41);
                planes[3] = MakePlane(m.M14 - m.M11, m.M24 - m.M21, m.M34 - m.M31, m.M44 - m.M41);
                planes[4] = MakePlane(m.M14 - m.M12, m.M24 - m.M22, m.M34 - m.M32, m.M44 - m.M42);
                planes[5] = MakePlane(m.M14 + m.M12, m.M24 + m.M22, m.M34 + m.M32, m.M44 + m.M42);
            }
        }

        private static Plane MakePlane(float a, float b, float c, float d)
        {
            float length = (float)Math.Sqrt(a * a + b * b + c * c);
            if (length > 0f)
            {
                return new Plane(a / length, b / length, c / length, d / length);
            }
            return new Plane(a, b, c, d);
        }

        /// <summary>
        /// Whether the box lies wholly outside (Disjoint), wholly inside (Contains) or across the frustum.
        /// </summary>
        public void Contains(ref BoundingBox box, out ContainmentType result)
        {
            bool crossing = false;
            for (int i = 0; i < planes.Length; i++)
            {
                Vector3 normal = planes[i].Normal;
                // The corner farthest along the normal and the corner farthest against it.
                Vector3 far = new Vector3(normal.X >= 0f ? box.Max.X : box.Min.X,
                    normal.Y >= 0f ? box.Max.Y : box.Min.Y,
                    normal.Z >= 0f ? box.Max.Z : box.Min.Z);
                Vector3 near = new Vector3(normal.X >= 0f ? box.Min.X : box.Max.X,
                    normal.Y >= 0f ? box.Min.Y : box.Max.Y,
                    normal.Z >= 0f ? box.Min.Z : box.Max.Z);
                if (planes[i].DotCoordinate(far) < 0f)
                {
                    result = ContainmentType.Disjoint;
                    return;
                }
                if (planes[i].DotCoordinate(near) < 0f)
                {
                    crossing = true;
                }
            }
            result = crossing ? ContainmentType.Intersects : ContainmentType.Contains;
        }
    }
}
