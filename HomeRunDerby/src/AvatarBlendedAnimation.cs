/*
 * Plays one avatar animation at a time and cross-fades between them. Play hands over to the next
 * animation: for BlendTime seconds both keep playing and every bone is blended from the old pose
 * to the new one (rotation by slerp, scale and position by lerp), then only the new one is left.
 * BoneTransforms and Expression give the pose and face to draw.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace HomeRunDerby
{
    /// <summary>
    /// An avatar animation player that blends smoothly from one animation into the next.
    /// </summary>
    public class AvatarBlendedAnimation
    {
        #region Fields

        /// <summary>
        /// Seconds a change of animation takes.
        /// </summary>
        private const float BlendTime = 0.25f;

        private AvatarAnimation currentAnimation;
        /// <summary>
        /// The animation being blended away from; null when no blend is running.
        /// </summary>
        private AvatarAnimation previousAnimation;
        private float blendElapsed;

        private Matrix[] blendedBones;

        #endregion

        #region Properties

        /// <summary>
        /// The bones of the pose to draw, local to their parents.
        /// </summary>
        public IList<Matrix> BoneTransforms
        {
            get
            {
                if (previousAnimation == null)
                    return currentAnimation.BoneTransforms;
                return blendedBones;
            }
        }

        /// <summary>
        /// The face of the animation being played (or blended into).
        /// </summary>
        public AvatarExpression Expression
        {
            get { return currentAnimation.Expression; }
        }

        #endregion

        #region Initialization

        public AvatarBlendedAnimation(AvatarAnimation animation)
        {
            currentAnimation = animation;
            blendedBones = new Matrix[AvatarRenderer.BoneCount];
        }

        #endregion

        #region Playback

        /// <summary>
        /// Starts blending into the given animation, from where it stands. A blend already running
        /// is cut short: the animation it was heading for becomes the one blended away from. The
        /// animation already playing just starts again from its beginning.
        /// </summary>
        public void Play(AvatarAnimation animation)
        {
            if (animation == currentAnimation)
            {
                animation.CurrentPosition = TimeSpan.Zero;
                return;
            }

            previousAnimation = currentAnimation;
            currentAnimation = animation;
            blendElapsed = 0;
            BlendBones(0);
        }

        /// <summary>
        /// Advances the animations and the blend between them.
        /// </summary>
        public void Update(TimeSpan elapsedTime, bool loop)
        {
            currentAnimation.Update(elapsedTime, loop);

            if (previousAnimation == null)
                return;

            blendElapsed += (float)elapsedTime.TotalSeconds;
            if (blendElapsed >= BlendTime)
            {
                previousAnimation = null;
                return;
            }

            previousAnimation.Update(elapsedTime, loop);
            BlendBones(blendElapsed / BlendTime);
        }

        /// <summary>
        /// Fills blendedBones with the previous pose blended towards the current one by amount.
        /// </summary>
        private void BlendBones(float amount)
        {
            IList<Matrix> from = previousAnimation.BoneTransforms;
            IList<Matrix> to = currentAnimation.BoneTransforms;

            for (int i = 0; i < blendedBones.Length; i++)
            {
                Vector3 fromScale, toScale, fromTranslation, toTranslation;
                Quaternion fromRotation, toRotation;
                from[i].Decompose(out fromScale, out fromRotation, out fromTranslation);
                to[i].Decompose(out toScale, out toRotation, out toTranslation);

                blendedBones[i] =
                    Matrix.CreateScale(Vector3.Lerp(fromScale, toScale, amount)) *
                    Matrix.CreateFromQuaternion(Quaternion.Slerp(fromRotation, toRotation, amount)) *
                    Matrix.CreateTranslation(Vector3.Lerp(fromTranslation, toTranslation, amount));
            }
        }

        #endregion
    }
}
