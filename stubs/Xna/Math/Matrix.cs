// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Matrix (the members the game calls).
// Row vectors (v' = v * M), translation in M41..M43, right-handed helpers; the work is handed on
// to System.Numerics.Matrix4x4, which has the same layout and conventions.
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A 4x4 row-major matrix of floats.
    /// </summary>
    [Serializable]
    public struct Matrix
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        public Matrix(float m11, float m12, float m13, float m14,
            float m21, float m22, float m23, float m24,
            float m31, float m32, float m33, float m34,
            float m41, float m42, float m43, float m44)
        {
            M11 = m11; M12 = m12; M13 = m13; M14 = m14;
            M21 = m21; M22 = m22; M23 = m23; M24 = m24;
            M31 = m31; M32 = m32; M33 = m33; M34 = m34;
            M41 = m41; M42 = m42; M43 = m43; M44 = m44;
        }

        /// <summary>
        /// This stub bridges to System.Numerics, which XNA's Matrix does not; the sixteen fields
        /// map one to one because both types use the same row-major layout.
        /// </summary>
        internal System.Numerics.Matrix4x4 ToNumerics()
        {
            return new System.Numerics.Matrix4x4(M11, M12, M13, M14, M21, M22, M23, M24,
                M31, M32, M33, M34, M41, M42, M43, M44);
        }

        internal static Matrix FromNumerics(System.Numerics.Matrix4x4 m)
        {
            return new Matrix(m.M11, m.M12, m.M13, m.M14, m.M21, m.M22, m.M23, m.M24,
                m.M31, m.M32, m.M33, m.M34, m.M41, m.M42, m.M43, m.M44);
        }

        public static Matrix Identity
        {
            get { return new Matrix(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1); }
        }

        public static Matrix CreateTranslation(Vector3 position)
        {
            return CreateTranslation(position.X, position.Y, position.Z);
        }

        public static Matrix CreateTranslation(float xPosition, float yPosition, float zPosition)
        {
            Matrix result = Identity;
            result.M41 = xPosition;
            result.M42 = yPosition;
            result.M43 = zPosition;
            return result;
        }

        public static Matrix CreateScale(float scale)
        {
            return CreateScale(scale, scale, scale);
        }

        public static Matrix CreateScale(Vector3 scales)
        {
            return CreateScale(scales.X, scales.Y, scales.Z);
        }

        /// <summary>
        /// This overload is private in this stub, unlike XNA, where CreateScale with three separate
        /// floats is public, so callers here must pass a Vector3 or a single uniform scale.
        /// </summary>
        private static Matrix CreateScale(float xScale, float yScale, float zScale)
        {
            Matrix result = Identity;
            result.M11 = xScale;
            result.M22 = yScale;
            result.M33 = zScale;
            return result;
        }

        public static Matrix CreateRotationX(float radians)
        {
            return FromNumerics(System.Numerics.Matrix4x4.CreateRotationX(radians));
        }

        public static Matrix CreateRotationY(float radians)
        {
            return FromNumerics(System.Numerics.Matrix4x4.CreateRotationY(radians));
        }

        public static Matrix CreateFromQuaternion(Quaternion quaternion)
        {
            return FromNumerics(System.Numerics.Matrix4x4.CreateFromQuaternion(quaternion.ToNumerics()));
        }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            return FromNumerics(System.Numerics.Matrix4x4.CreateLookAt(cameraPosition.ToNumerics(),
                cameraTarget.ToNumerics(), cameraUpVector.ToNumerics()));
        }

        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio,
            float nearPlaneDistance, float farPlaneDistance)
        {
            return FromNumerics(System.Numerics.Matrix4x4.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio,
                nearPlaneDistance, farPlaneDistance));
        }

        public static Matrix CreateOrthographic(float width, float height, float zNearPlane, float zFarPlane)
        {
            return FromNumerics(System.Numerics.Matrix4x4.CreateOrthographic(width, height, zNearPlane, zFarPlane));
        }

        public static Matrix Multiply(Matrix matrix1, Matrix matrix2)
        {
            return matrix1 * matrix2;
        }

        /// <summary>
        /// Splits the matrix into scale, rotation and translation; false if it cannot be split.
        /// </summary>
        public bool Decompose(out Vector3 scale, out Quaternion rotation, out Vector3 translation)
        {
            System.Numerics.Vector3 s, t;
            System.Numerics.Quaternion r;
            bool result = System.Numerics.Matrix4x4.Decompose(ToNumerics(), out s, out r, out t);
            scale = Vector3.FromNumerics(s);
            rotation = Quaternion.FromNumerics(r);
            translation = Vector3.FromNumerics(t);
            return result;
        }

        public static Matrix operator *(Matrix matrix1, Matrix matrix2)
        {
            return FromNumerics(matrix1.ToNumerics() * matrix2.ToNumerics());
        }
    }
}
