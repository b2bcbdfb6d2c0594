// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GamerServices.AvatarAnimation and
// AvatarAnimationPreset (preset animations that advance and loop over a fixed length with
// identity bones).
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The built-in avatar animations the game plays.
    /// </summary>
    public enum AvatarAnimationPreset
    {
        Stand0,
        Stand1,
        Stand2,
        Stand3,
        Stand4,
        Celebrate,
        Clap,
        Wave,
        MaleAngry,
        MaleConfused,
        MaleCry,
        MaleIdleCheckHand,
        MaleIdleLookAround,
        MaleIdleShiftWeight,
        MaleIdleStretch,
        MaleLaugh,
        MaleSurprised,
        MaleYawn,
        FemaleAngry,
        FemaleConfused,
        FemaleCry,
        FemaleIdleCheckNails,
        FemaleIdleFixShoe,
        FemaleIdleLookAround,
        FemaleIdleShiftWeight,
        FemaleLaugh,
        FemaleShocked,
        FemaleYawn
    }

    /// <summary>
    /// A preset avatar animation. The stand-in has no animation data: every preset lasts the same
    /// fixed length, its bones stay at identity (the bind pose) and its face is neutral.
    /// </summary>
    public class AvatarAnimation
    {
        #region Fields
        /// <summary>Length of every preset animation.</summary>
        private static readonly TimeSpan PresetLength = TimeSpan.FromSeconds(3);

        private readonly ReadOnlyCollection<Matrix> boneTransforms;
        private TimeSpan currentPosition = TimeSpan.Zero;
        #endregion

        #region Properties
        /// <summary>The bones of the current frame, relative to the bind pose.</summary>
        public ReadOnlyCollection<Matrix> BoneTransforms
        {
            get { return boneTransforms; }
        }

        /// <summary>The face of the current frame.</summary>
        public AvatarExpression Expression
        {
            get { return new AvatarExpression(); }
        }

        /// <summary>How far the animation has played.</summary>
        public TimeSpan CurrentPosition
        {
            get { return currentPosition; }
            set { currentPosition = value; }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// The preset animation, at its start.
        /// </summary>
        public AvatarAnimation(AvatarAnimationPreset animationPreset)
        {
            Matrix[] bones = new Matrix[AvatarRenderer.BoneCount];
            for (int bone = 0; bone < bones.Length; bone++)
                bones[bone] = Matrix.Identity;
            boneTransforms = new ReadOnlyCollection<Matrix>(bones);
        }
        #endregion

        #region Update
        /// <summary>
        /// Advances the animation; when looping it wraps around its length, otherwise it stops at
        /// its end.
        /// </summary>
        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            currentPosition += elapsedAnimationTime;

            if (loop)
            {
                currentPosition = TimeSpan.FromTicks(currentPosition.Ticks % PresetLength.Ticks);
            }
            else if (currentPosition > PresetLength)
            {
                currentPosition = PresetLength;
            }
        }
        #endregion
    }
}
