/*
 * Sets up a particle system of small white to light-yellow sparks. Each spark lives three seconds,
 * is thrown out at a random speed, falls under gravity, spins and shrinks. The base ParticleSystem
 * reads these values through InitializeSettings, and all other spark behavior comes from that base
 * class.
 */
using System;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace HomeRunDerby
{
    public class SparkParticleSystem : ParticleSystem
    {
        public SparkParticleSystem(Game game, ContentManager content) : base(game, content){}

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Textures/Particles/spark";

            settings.MaxParticles = 200;

            settings.Duration = TimeSpan.FromSeconds(3);

            settings.MinHorizontalVelocity = 0;
            settings.MaxHorizontalVelocity = 7;

            // Vertical speed ranges from -10 to 8, so some sparks start out moving downward before
            // gravity has any effect.
            settings.MinVerticalVelocity = -10;
            settings.MaxVerticalVelocity = 8;

            // Set gravity which will cause particles to fall.
            settings.Gravity = new Vector3(0, -24, 0);

            settings.EndVelocity = 0;

            //white -> light yellow
            settings.MinColor = Color.White;
            settings.MaxColor = Color.LightYellow;

            settings.MinRotateSpeed = -2;
            settings.MaxRotateSpeed = 2;

            settings.MinStartSize = .35f;
            settings.MaxStartSize = .45f;

            settings.MinEndSize = 0;
            settings.MaxEndSize = .1f;
        }
    }
}
