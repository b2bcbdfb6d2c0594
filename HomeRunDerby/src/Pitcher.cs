/*
 * Holds the pitcher's avatar parts and pose data as public fields, for other code to fill in and
 * read, and the ChallengePitcher chosen in the setup screen.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace HomeRunDerby
{
    public class Pitcher
    {
        /// <summary>
        /// The pitcher picked in the challenge setup screen.
        /// </summary>
        public ChallengePitcher ChallengePitcher = ChallengePitcher.Regular;

        public AvatarExpression Expression;
        public AvatarRenderer AvatarRenderer;
        public IList<Matrix> BoneTransforms;
        public IList<Matrix> BoneWorldSpace;
        public Vector3 Position;
        public float Rotation;
        public float Scale;
    }
}
