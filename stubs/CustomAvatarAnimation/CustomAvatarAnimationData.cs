// Stand-in for the custom avatar animation library: CustomAvatarAnimationData and Keyframe, an
// animation clip as loaded from content.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CustomAvatarAnimation
{
    /// <summary>
    /// One bone's transform at one time of an animation.
    /// </summary>
    public class Keyframe
    {
        #region Fields
        private readonly int bone;
        private readonly TimeSpan time;
        private readonly Matrix transform;
        #endregion

        #region Properties
        /// <summary>The avatar bone the keyframe moves.</summary>
        public int Bone
        {
            get { return bone; }
        }

        /// <summary>When, from the start of the animation.</summary>
        public TimeSpan Time
        {
            get { return time; }
        }

        /// <summary>The bone's transform from that time on.</summary>
        public Matrix Transform
        {
            get { return transform; }
        }
        #endregion

        #region Initialization
        public Keyframe(int bone, TimeSpan time, Matrix transform)
        {
            this.bone = bone;
            this.time = time;
            this.transform = transform;
        }
        #endregion
    }

    /// <summary>
    /// A custom avatar animation: its name, length and keyframes.
    /// </summary>
    public class CustomAvatarAnimationData
    {
        #region Fields
        private readonly string name;
        private readonly TimeSpan length;
        private readonly List<Keyframe> keyframes;
        #endregion

        #region Properties
        /// <summary>The animation's name.</summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>How long the animation lasts.</summary>
        public TimeSpan Length
        {
            get { return length; }
        }

        /// <summary>The keyframes, in the order stored.</summary>
        public List<Keyframe> Keyframes
        {
            get { return keyframes; }
        }
        #endregion

        #region Initialization
        public CustomAvatarAnimationData(string name, TimeSpan length, List<Keyframe> keyframes)
        {
            this.name = name;
            this.length = length;
            this.keyframes = keyframes;
        }
        #endregion
    }
}
