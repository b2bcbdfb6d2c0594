/*
 * Vertex layout for point-sprite particles: position, velocity, a random colour and a time, 32
 * bytes per vertex. VertexElements gives the byte offset and shader meaning of each field, so the
 * field order and sizes must match those offsets.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace HomeRunDerby
{
    #region ParticleVertex Struct

    /// <summary>
    /// Custom vertex structure for drawing point sprite particles.
    /// </summary>
    struct ParticleVertex
    {
        public Vector3 Position;
        public Vector3 Velocity;
        public Color Random;
        public float Time;

        /// <summary>
        /// Offsets come from the field sizes: Position at 0, Velocity at 12 after three floats, the
        /// 4-byte colour at 24, and Time at 28. Velocity is sent as Normal and Time as
        /// TextureCoordinate0, which is how the shader receives them.
        /// </summary>
        public static readonly VertexElement[] VertexElements =
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3,
                              VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Vector3,
                              VertexElementMethod.Default, VertexElementUsage.Normal, 0),
            new VertexElement(0, 24, VertexElementFormat.Color,
                              VertexElementMethod.Default, VertexElementUsage.Color, 0),
            new VertexElement(0, 28, VertexElementFormat.Single,
                              VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0)
        };

        /// <summary>
        /// 12 + 12 + 4 + 4 = 32, and it must change along with the fields.
        /// </summary>
        public const int SizeInBytes = 32;
    }

    #endregion
}
