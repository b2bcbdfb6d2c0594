/*
 * Represents one spectator as a randomly generated avatar that stands idle until told to cheer or
 * boo for a set time. The constructor picks a random look and one random cheer, stand and boo
 * animation, then hands the stand animation to a blender. Cheer and Boo switch the blender to the
 * reaction and start a timer. Update advances the blender every frame and returns to the stand
 * animation when the timer runs out. Draw places the avatar at a given position, scaled up and
 * turned around, once its renderer has finished loading.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using CrowdSystem;

namespace HomeRunDerby
{
    public class AvatarCrowdMember : ICrowdMember
    {
        AvatarRenderer renderer;

        AvatarAnimation standAnimation;
        AvatarAnimation cheerAnimation;
        AvatarAnimation booAnimation;

        AvatarDescription description;

        AvatarBlendedAnimation animationBlender;

        /// <summary>
        /// Seconds spent in the current cheer or boo, and how long it should last; Cheer and Boo
        /// reset both, and Update reads them.
        /// </summary>
        float elapsedCheerTime;
        float cheerTime;

        enum AnimationMode
        {
            Cheer,
            Stand,
            Boo
        }
        /// <summary>
        /// Cheer and Boo are both timed reactions that end back in Stand.
        /// </summary>
        private AnimationMode animationMode = AnimationMode.Stand;

        public AvatarCrowdMember()
        {
            
            this.description = AvatarDescription.CreateRandom();
            renderer = new AvatarRenderer(description);

            // One generator is shared across the game, so members built one after another each get
            // different picks.
            Random random = DerbyGame.Random;

            // Next(1, 100) returns 1 to 99, so the remainder is 0 to 4; 0 comes up 19 times in 99
            // and each other value 20 times. Case 1 and the default (4) both give Celebrate, which
            // makes it the most likely cheer.
            int randomAnim = random.Next(1, 100) % 5;
            switch (randomAnim)
            {
                case 0:
                    cheerAnimation = new AvatarAnimation(
                                         AvatarAnimationPreset.Clap);
                    break;

                case 1:
                    cheerAnimation = new AvatarAnimation(
                                         AvatarAnimationPreset.Celebrate);
                    break;

                case 2:
                    // Laugh presets come in male and female versions, so the body type of the
                    // random look picks the matching one.
                    if (description.BodyType == AvatarBodyType.Male)
                    {
                        cheerAnimation = new AvatarAnimation(
                            AvatarAnimationPreset.MaleLaugh);
                    }
                    else
                    {
                        cheerAnimation = new AvatarAnimation(
                                             AvatarAnimationPreset.FemaleLaugh);
                    }
                    break;

                case 3:
                    cheerAnimation = new AvatarAnimation(
                                         AvatarAnimationPreset.Wave);
                    break;

                default:
                    cheerAnimation = new AvatarAnimation(
                                         AvatarAnimationPreset.Celebrate);
                    break;
            }
            // Advancing the looping cheer by a random 0 to 3 seconds starts each member at a
            // different point, so a cheering crowd does not move in unison.
            cheerAnimation.Update(TimeSpan.FromMilliseconds(
                DerbyGame.Random.Next(0, 3000)), true);

            // 1 to 99 modulo 4 gives 0 to 3, each 24 or 25 times, so the four stand poses are
            // about equally likely.
            randomAnim = random.Next(1, 100) % 4;
            switch (randomAnim)
            {
                case 0:
                    standAnimation = new AvatarAnimation(
                                         AvatarAnimationPreset.Stand0);
                    break;

                case 1:
                    standAnimation = new AvatarAnimation(
                                         AvatarAnimationPreset.Stand1);
                    break;

                case 2:
                    standAnimation = new AvatarAnimation(
                                         AvatarAnimationPreset.Stand2);
                    break;

                case 3:
                    standAnimation = new AvatarAnimation(
                                         AvatarAnimationPreset.Stand3);
                    break;

                default:
                    standAnimation = new AvatarAnimation(
                                         AvatarAnimationPreset.Stand4);
                    break;
            }

            // 1 to 99 modulo 3 splits evenly, 33 each, and covers every case, so booAnimation is
            // always set before the Update call below.
            randomAnim = random.Next(1, 100) % 3;
            switch (randomAnim)
            {
                case 0:
                    if (description.BodyType == AvatarBodyType.Male)
                    {
                        booAnimation = new AvatarAnimation(
                            AvatarAnimationPreset.MaleAngry);
                    }
                    else
                    {
                        booAnimation = new AvatarAnimation(
                                             AvatarAnimationPreset.FemaleAngry);
                    }
                    break;

                case 1:
                    if (description.BodyType == AvatarBodyType.Male)
                    {
                        booAnimation = new AvatarAnimation(
                            AvatarAnimationPreset.MaleCry);
                    }
                    else
                    {
                        booAnimation = new AvatarAnimation(
                                             AvatarAnimationPreset.FemaleCry);
                    }
                    break;

                case 2:
                    if (description.BodyType == AvatarBodyType.Male)
                    {
                        booAnimation = new AvatarAnimation(
                            AvatarAnimationPreset.MaleSurprised);
                    }
                    else
                    {
                        booAnimation = new AvatarAnimation(
                                             AvatarAnimationPreset.FemaleShocked);
                    }
                    break;
            }
            // Same phase offset as the cheer, over at most one second.
            booAnimation.Update(TimeSpan.FromMilliseconds(
                DerbyGame.Random.Next(0, 1000)), true);

            // The blender starts on the stand animation, which matches the initial Stand mode.
            animationBlender = new AvatarBlendedAnimation(standAnimation);
        }

        public void Update(GameTime gameTime)
        {
            // Passing true loops whatever clip is playing, so stand, cheer and boo repeat until
            // replaced.
            animationBlender.Update(gameTime.ElapsedGameTime, true);
            if (animationMode != AnimationMode.Stand)
            {
                elapsedCheerTime +=
                    (float)gameTime.ElapsedGameTime.TotalSeconds;
                // Example: after Cheer(2), updates of 1/60 second switch back to standing after
                // about 120 frames, when elapsedCheerTime reaches 2.
                if (elapsedCheerTime >= cheerTime)
                {
                    animationBlender.Play(standAnimation);
                    animationMode = AnimationMode.Stand;
                }

            }
        }

        /// <summary>
        /// Calling this again while cheering does not restart the clip; it only resets the timer
        /// with the new duration, so repeated cheers extend one continuous cheer.
        /// </summary>
        public void Cheer(float cheerTime)
        {
            if (animationMode != AnimationMode.Cheer)
            {
                animationBlender.Play(cheerAnimation);
            }
            elapsedCheerTime = 0;
            this.cheerTime = cheerTime;
            animationMode = AnimationMode.Cheer;
        }

        public void Boo(float booTime)
        {
            // Unlike Cheer, this always restarts the boo clip, even if a reaction is already
            // playing.
            animationBlender.Play(booAnimation);
            elapsedCheerTime = 0;
            this.cheerTime = booTime;
            animationMode = AnimationMode.Boo;
        }
        
        public void Draw(Matrix view, Matrix projection, Vector3 position)
        {
            // AvatarRenderer loads the avatar's assets in the background, so nothing is drawn
            // until IsLoaded becomes true.
            if (renderer.IsLoaded)
            {
                renderer.View = view;
                renderer.Projection = projection;
                // Applied in order: scale by 50, turn 180 degrees about Y so the avatar faces the
                // other way, then move to position. For position (0, 0, 100), the scaled avatar
                // stands centered on that point.
                renderer.World = Matrix.CreateScale(50) * 
                                 Matrix.CreateRotationY(
                                     MathHelper.ToRadians(180)) * 
                                     Matrix.CreateTranslation(position);
                renderer.Draw(animationBlender.BoneTransforms, animationBlender.Expression);
            }
        }
    }
}
