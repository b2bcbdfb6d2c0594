/*
 * Tests of the animation blender and of the particle systems. The first drives
 * AvatarBlendedAnimation by hand with two preset clips and checks the clip positions and which
 * bone list the blender exposes. The others start the game, reach particle systems through
 * reflection, and read the shader parameters each system sets on its private Effect.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace HomeRunDerby.Tests
{
    public class EffectsTests
    {
        /// <summary>
        /// One 60 Hz step: 1/60 s elapsed in both game and real time, with the totals left at zero.
        /// N updates with it therefore stand for N/60 seconds only if a system adds up the elapsed
        /// times itself.
        /// </summary>
        private static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0),
            TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));

        [Fact]
        public void AnimationBlendsIntoTheNextClipForTheBlendTime()
        {
            AvatarAnimation stand = new AvatarAnimation(AvatarAnimationPreset.Stand0);
            AvatarAnimation clap = new AvatarAnimation(AvatarAnimationPreset.Clap);
            AvatarBlendedAnimation blender = new AvatarBlendedAnimation(stand);
            // With one clip, the blender exposes that clip's own bone list, not a copy.
            Assert.Same(stand.BoneTransforms, blender.BoneTransforms);

            // During the 0.25 s blend the pose is a mix of both clips, and both keep playing; the
            // clip blended into goes on from where it stands.
            clap.CurrentPosition = TimeSpan.FromSeconds(0.5);
            blender.Play(clap);
            // While blending, the blender has its own list of BoneCount transforms rather than
            // either clip's.
            Assert.NotSame(clap.BoneTransforms, blender.BoneTransforms);
            Assert.Equal(AvatarRenderer.BoneCount, blender.BoneTransforms.Count);
            blender.Update(TimeSpan.FromSeconds(0.2), true);
            Assert.NotSame(clap.BoneTransforms, blender.BoneTransforms);
            Assert.Equal(TimeSpan.FromSeconds(0.2), stand.CurrentPosition);
            // Both clips advanced by 0.2 s: stand from 0 to 0.2, and clap from 0.5 to 0.7.
            Assert.Equal(TimeSpan.FromSeconds(0.7), clap.CurrentPosition);

            // Playing the clip already playing starts it again from its beginning; after the
            // blend time only the new clip is left and played.
            blender.Play(clap);
            Assert.Equal(TimeSpan.Zero, clap.CurrentPosition);
            // The blend started 0.2 s ago and replaying did not restart it. So 0.2 + 0.1 = 0.3 s
            // passes the 0.25 s blend time, and the blender now exposes clap's list.
            blender.Update(TimeSpan.FromSeconds(0.1), true);
            Assert.Same(clap.BoneTransforms, blender.BoneTransforms);
            blender.Update(TimeSpan.FromSeconds(0.1), true);
            Assert.Equal(TimeSpan.FromSeconds(0.2), stand.CurrentPosition);
            // Stand stayed at 0.2 s through both 0.1 s updates, so it is no longer advanced, while
            // clap went 0 + 0.1 + 0.1.
            Assert.Equal(TimeSpan.FromSeconds(0.2), clap.CurrentPosition);
        }

        /// <summary>
        /// Reads the private particleEffect field. GetField gives null for a renamed field, and the
        /// GetValue call then throws.
        /// </summary>
        private static Effect Effect(ParticleSystem system)
        {
            return (Effect)typeof(ParticleSystem).GetField("particleEffect", BindingFlags.NonPublic |
                BindingFlags.Instance).GetValue(system);
        }

        [Fact]
        public void EachParticleSystemKeepsItsOwnEffectSettings()
        {
            // The run's result is not needed: the game's Stadium and AvatarManager stay reachable
            // through DerbyGame's static members after it quits.
            GameRun.Start("wait 10");
            ParticleSystem sparks = (ParticleSystem)typeof(Stadium).GetField("sparks", BindingFlags.NonPublic |
                BindingFlags.Instance).GetValue(DerbyGame.Stadium);
            ParticleSystem stars = (ParticleSystem)typeof(AvatarGameManager).GetField("starParticleSystem",
                BindingFlags.NonPublic | BindingFlags.Instance).GetValue(DerbyGame.AvatarManager);

            // Different durations and textures show the two systems do not share one Effect, where
            // setting one system's parameters would change the other's.
            Assert.Equal(3f, Effect(sparks).Parameters["Duration"].GetValueSingle());
            Assert.Equal(0.8f, Effect(stars).Parameters["Duration"].GetValueSingle());
            Assert.NotSame(Effect(sparks).Parameters["Texture"].GetValueTexture2D(),
                Effect(stars).Parameters["Texture"].GetValueTexture2D());
        }

        [Fact]
        public void ParticlesAreRetiredAfterTheirDuration()
        {
            GameRun run = GameRun.Start("wait 10");
            // A ContentManager of its own keeps its own cache, so this system's effect is loaded
            // apart from the stadium's sparks.
            ContentManager content = new ContentManager(run.Game.Services, run.Game.Content.RootDirectory);
            SparkParticleSystem sparks = new SparkParticleSystem(run.Game, content);
            sparks.Initialize();
            // The parameter object is read after each Draw, showing the time the last drawing set.
            EffectParameter drawnAt = Effect(sparks).Parameters["CurrentTime"];

            // The system draws (and sets the effect's clock) only while a particle lives. Sparks
            // live 3 s: one added at 0 s and one at 1 s.
            sparks.AddParticle(Vector3.Zero, Vector3.Zero);
            for (int i = 0; i < 60; i++)
                sparks.Update(Frame);
            // Second spark at 60/60 = 1 s. The first lives until 3 s, this one until 4 s.
            sparks.AddParticle(Vector3.Zero, Vector3.Zero);
            for (int i = 0; i < 122; i++)
                sparks.Update(Frame);
            sparks.Draw(Frame);
            // 182 frames is about 3.033 s: the first spark is gone and the second still lives, so
            // Draw sets the clock. The check compares to 3 decimals.
            Assert.Equal(182 / 60.0f, drawnAt.GetValueSingle(), 3);

            for (int i = 0; i < 57; i++)
                sparks.Update(Frame);
            sparks.Draw(Frame);
            // 239/60 is about 3.983 s, still under the second spark's 4 s.
            Assert.Equal(239 / 60.0f, drawnAt.GetValueSingle(), 3);

            for (int i = 0; i < 2; i++)
                sparks.Update(Frame);
            sparks.Draw(Frame);
            // 241/60 is about 4.017 s: the second spark has expired, so Draw sets nothing and the
            // value left from 239 frames stays.
            Assert.Equal(239 / 60.0f, drawnAt.GetValueSingle(), 3);

            // A new spark shows again, and RetireAllParticles takes it away at once.
            sparks.AddParticle(Vector3.Zero, Vector3.Zero);
            sparks.Draw(Frame);
            // Drawn without an Update, the new spark shows the clock at 241/60, which went on
            // counting while no particle lived.
            Assert.Equal(241 / 60.0f, drawnAt.GetValueSingle(), 3);
            sparks.RetireAllParticles();
            sparks.Update(Frame);
            sparks.Draw(Frame);
            // After retiring, one more Update brings the clock to 242 frames, but with nothing
            // alive Draw keeps 241/60.
            Assert.Equal(241 / 60.0f, drawnAt.GetValueSingle(), 3);
        }
    }
}
