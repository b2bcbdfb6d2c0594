// Stand-in for the custom avatar animation library: CustomAvatarAnimationPlayer, which plays a
// custom animation's keyframes onto the avatar's bones.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace CustomAvatarAnimation
{
    /// <summary>
    /// Plays a custom animation. Each bone takes the transform of its latest keyframe at or
    /// before the current position; before its first keyframe, or with none, it keeps its
    /// bind pose.
    /// </summary>
    public class CustomAvatarAnimationPlayer
    {
        #region Fields
        private readonly TimeSpan length;

        /// <summary>The keyframes sorted by time (stored order kept among equal times).</summary>
        private readonly Keyframe[] keyframes;

        private readonly Matrix[] bindPose = new Matrix[AvatarRenderer.BoneCount];
        private readonly Matrix[] boneTransforms = new Matrix[AvatarRenderer.BoneCount];
        private readonly ReadOnlyCollection<Matrix> bindPoseView;
        private readonly ReadOnlyCollection<Matrix> boneTransformsView;
        private TimeSpan currentPosition;
        #endregion

        #region Properties
        /// <summary>How long the animation lasts.</summary>
        public TimeSpan Length
        {
            get { return length; }
        }

        /// <summary>How far the animation has played; setting it moves the bones there.</summary>
        public TimeSpan CurrentPosition
        {
            get { return currentPosition; }
            set
            {
                currentPosition = value;
                UpdateBoneTransforms();
            }
        }

        /// <summary>The bones at the current position.</summary>
        public ReadOnlyCollection<Matrix> BoneTransforms
        {
            get { return boneTransformsView; }
        }

        /// <summary>
        /// The pose the animation starts from: each bone's first keyframe, identity for a bone
        /// with none.
        /// </summary>
        public ReadOnlyCollection<Matrix> BindPose
        {
            get { return bindPoseView; }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// A player of the animation, at its start.
        /// </summary>
        public CustomAvatarAnimationPlayer(string name, TimeSpan length, IList<Keyframe> keyframes)
        {
            this.length = length;

            // OrderBy is stable: keyframes of equal time keep their stored order.
            this.keyframes = keyframes.OrderBy(keyframe => keyframe.Time).ToArray();

            bool[] hasKeyframe = new bool[AvatarRenderer.BoneCount];
            for (int bone = 0; bone < bindPose.Length; bone++)
                bindPose[bone] = Matrix.Identity;
            foreach (Keyframe keyframe in this.keyframes)
            {
                if (keyframe.Bone < 0 || keyframe.Bone >= bindPose.Length || hasKeyframe[keyframe.Bone])
                    continue;
                bindPose[keyframe.Bone] = keyframe.Transform;
                hasKeyframe[keyframe.Bone] = true;
            }

            bindPoseView = new ReadOnlyCollection<Matrix>(bindPose);
            boneTransformsView = new ReadOnlyCollection<Matrix>(boneTransforms);
            UpdateBoneTransforms();
        }
        #endregion

        #region Update
        /// <summary>
        /// Advances the animation. At its end it starts again when looping, otherwise it stays at
        /// its end.
        /// </summary>
        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            TimeSpan position = currentPosition + elapsedAnimationTime;

            if (position >= length)
            {
                if (loop && length > TimeSpan.Zero)
                    position = TimeSpan.FromTicks(position.Ticks % length.Ticks);
                else
                    position = length;
            }

            CurrentPosition = position;
        }

        /// <summary>
        /// Sets each bone from its latest keyframe at or before the current position, or from the
        /// bind pose.
        /// </summary>
        private void UpdateBoneTransforms()
        {
            Array.Copy(bindPose, boneTransforms, bindPose.Length);

            foreach (Keyframe keyframe in keyframes)
            {
                if (keyframe.Time > currentPosition)
                    break;
                if (keyframe.Bone >= 0 && keyframe.Bone < boneTransforms.Length)
                    boneTransforms[keyframe.Bone] = keyframe.Transform;
            }
        }
        #endregion
    }
}
