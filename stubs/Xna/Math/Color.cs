// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Graphics.Color (XNA 3.1 keeps Color in Graphics);
// the members the game calls.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A colour of four bytes (red, green, blue, alpha).
    /// </summary>
    [Serializable]
    public struct Color
    {
        /// <summary>
        /// The components are kept as four separate bytes, while XNA packs them into one uint that
        /// it exposes as PackedValue, which this stub does not offer.
        /// </summary>
        private byte r;
        private byte g;
        private byte b;
        private byte a;

        public Color(byte r, byte g, byte b)
            : this(r, g, b, 255)
        {
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b, float a)
        {
            this.r = ToByte(r);
            this.g = ToByte(g);
            this.b = ToByte(b);
            this.a = ToByte(a);
        }

        public Color(Vector3 vector)
            : this(vector.X, vector.Y, vector.Z, 1f)
        {
        }

        public Color(Vector4 vector)
            : this(vector.X, vector.Y, vector.Z, vector.W)
        {
        }

        /// <summary>
        /// A component of 0..1 (clamped) as a byte of 0..255, rounded.
        /// </summary>
        private static byte ToByte(float value)
        {
            return (byte)(MathHelper.Clamp(value, 0f, 1f) * 255f + 0.5f);
        }

        public byte R { get { return r; } set { r = value; } }
        public byte G { get { return g; } set { g = value; } }
        public byte B { get { return b; } set { b = value; } }
        public byte A { get { return a; } set { a = value; } }

        public Vector3 ToVector3()
        {
            return new Vector3(r / 255f, g / 255f, b / 255f);
        }

        public Vector4 ToVector4()
        {
            return new Vector4(r / 255f, g / 255f, b / 255f, a / 255f);
        }

        /// <summary>
        /// Blends each component from value1 (amount 0) to value2 (amount 1).
        /// </summary>
        public static Color Lerp(Color value1, Color value2, float amount)
        {
            return new Color(LerpByte(value1.r, value2.r, amount), LerpByte(value1.g, value2.g, amount),
                LerpByte(value1.b, value2.b, amount), LerpByte(value1.a, value2.a, amount));
        }

        private static byte LerpByte(byte value1, byte value2, float amount)
        {
            return (byte)MathHelper.Clamp(MathHelper.Lerp(value1, value2, amount) + 0.5f, 0f, 255f);
        }

        public static Color Black { get { return new Color(0, 0, 0, 255); } }
        public static Color Blue { get { return new Color(0, 0, 255, 255); } }
        public static Color CornflowerBlue { get { return new Color(100, 149, 237, 255); } }
        public static Color DarkGray { get { return new Color(169, 169, 169, 255); } }
        public static Color DarkKhaki { get { return new Color(189, 183, 107, 255); } }
        public static Color Gold { get { return new Color(255, 215, 0, 255); } }
        public static Color Green { get { return new Color(0, 128, 0, 255); } }
        public static Color HotPink { get { return new Color(255, 105, 180, 255); } }
        public static Color LightCyan { get { return new Color(224, 255, 255, 255); } }
        public static Color LightGray { get { return new Color(211, 211, 211, 255); } }
        public static Color LightYellow { get { return new Color(255, 255, 224, 255); } }
        public static Color Orange { get { return new Color(255, 165, 0, 255); } }
        public static Color Red { get { return new Color(255, 0, 0, 255); } }
        public static Color TransparentBlack { get { return new Color(0, 0, 0, 0); } }
        public static Color White { get { return new Color(255, 255, 255, 255); } }
        public static Color Yellow { get { return new Color(255, 255, 0, 255); } }
    }
}
