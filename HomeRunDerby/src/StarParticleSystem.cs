/*
 * Sets up a particle system of small yellow stars for the bonus bat. The bat drops the stars along
 * its barrel with no velocity of their own; each drifts a little, spins, and shrinks away within a
 * second, so the bat leaves a short glittering trail as it swings. All other behavior comes from
 * the base ParticleSystem.
 */
using System;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace HomeRunDerby
{
    public class StarParticleSystem : ParticleSystem
    {
        public StarParticleSystem(Game game, ContentManager content) : base(game, content){}

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "Textures/Particles/star";

            // About 150 stars a second, each living up to a second.
            settings.MaxParticles = 200;

            settings.Duration = TimeSpan.FromSeconds(0.8);

            settings.MinHorizontalVelocity = 0;
            settings.MaxHorizontalVelocity = 0.3f;

            settings.MinVerticalVelocity = -0.2f;
            settings.MaxVerticalVelocity = 0.4f;

            // A light pull down, so the trail sinks a little as it fades.
            settings.Gravity = new Vector3(0, -0.5f, 0);

            settings.EndVelocity = 0;

            //yellow -> white
            settings.MinColor = Color.Yellow;
            settings.MaxColor = Color.White;

            settings.MinRotateSpeed = -3;
            settings.MaxRotateSpeed = 3;

            settings.MinStartSize = .08f;
            settings.MaxStartSize = .14f;

            settings.MinEndSize = 0;
            settings.MaxEndSize = .02f;
        }
    }
}
