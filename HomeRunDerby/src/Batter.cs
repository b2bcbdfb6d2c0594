/*
 * Holds the batter's avatar parts and pose data as public fields, for other code to fill in and
 * read.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace HomeRunDerby
{
    public class Batter
    {
        public AvatarExpression Expression;
        public AvatarRenderer AvatarRenderer;
        public AvatarDescription AvatarDescription;
        public IList<Matrix> BoneTransforms;
        public IList<Matrix> BoneWorldSpace;
        public Vector3 Position;
        public float Rotation;
        public float Scale;

        /// <summary>
        /// Copies into the existing list instead of replacing it, so BoneTransforms and transforms
        /// must each hold at least AvatarRenderer.BoneCount entries. While BoneTransforms is null,
        /// the call does nothing.
        /// </summary>
        public void SetBoneTransforms(IList<Matrix> transforms)
        {
            if (BoneTransforms == null)
                return;

            for (int i = 0; i < AvatarRenderer.BoneCount; i++)
            {
                BoneTransforms[i] = transforms[i];
            }
        }

        // stance is rotated to 90 degrees right from default avatar position
        // if stance changes, this needs to be updated
        public void SetRotationForStance()
        {
            Rotation = -90f;
        }
    }
}
