/*
 * The values a particle system is configured with. A subclass of ParticleSystem fills them in its
 * InitializeSettings override; the base class then sizes its particle ring from MaxParticles,
 * loads TextureName, picks each particle's starting velocity from the velocity ranges and hands the
 * rest to the particle effect, which moves, colours, spins and sizes every particle by its age.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace HomeRunDerby
{
    /// <summary>
    /// Settings class describes all the tweakable options used to control the appearance of a
    /// particle system.
    /// </summary>
    public class ParticleSettings
    {
        /// <summary>
        /// Name of the texture drawn on each point sprite.
        /// </summary>
        public string TextureName = null;

        /// <summary>
        /// Size of the particle ring: once this many are alive, new particles are dropped.
        /// </summary>
        public int MaxParticles = 100;

        /// <summary>
        /// How long a particle lives, in game time.
        /// </summary>
        public TimeSpan Duration = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Range of the speed in the horizontal plane, in a random direction.
        /// </summary>
        public float MinHorizontalVelocity = 0;
        public float MaxHorizontalVelocity = 0;

        /// <summary>
        /// Range of the upward speed.
        /// </summary>
        public float MinVerticalVelocity = 0;
        public float MaxVerticalVelocity = 0;

        /// <summary>
        /// Acceleration applied to every particle over its life.
        /// </summary>
        public Vector3 Gravity = Vector3.Zero;

        /// <summary>
        /// Fraction of the starting velocity left at the end of a particle's life (1 keeps its
        /// speed, 0 brings it to rest).
        /// </summary>
        public float EndVelocity = 1;

        /// <summary>
        /// Each particle's colour is picked between these two.
        /// </summary>
        public Color MinColor = Color.White;
        public Color MaxColor = Color.White;

        /// <summary>
        /// Range of the spin, in radians per second.
        /// </summary>
        public float MinRotateSpeed = 0;
        public float MaxRotateSpeed = 0;

        /// <summary>
        /// Range of the size when a particle is born and when it dies, in world units.
        /// </summary>
        public float MinStartSize = 1;
        public float MaxStartSize = 1;
        public float MinEndSize = 1;
        public float MaxEndSize = 1;
    }
}
