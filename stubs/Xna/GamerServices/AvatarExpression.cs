// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GamerServices.AvatarExpression and its eye,
// eyebrow and mouth values (the face an avatar shows; kept, never drawn).

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>The avatar's eyes.</summary>
    public enum AvatarEye
    {
        Neutral,
        Angry
    }

    /// <summary>The avatar's eyebrows.</summary>
    public enum AvatarEyebrow
    {
        Neutral,
        Angry
    }

    /// <summary>The avatar's mouth.</summary>
    public enum AvatarMouth
    {
        Neutral,
        Happy,
        Angry
    }

    /// <summary>
    /// The face of an avatar: eyes, eyebrows and mouth. The default is a neutral face.
    /// </summary>
    public struct AvatarExpression
    {
        private AvatarEye leftEye;
        private AvatarEye rightEye;
        private AvatarEyebrow leftEyebrow;
        private AvatarEyebrow rightEyebrow;
        private AvatarMouth mouth;

        public AvatarEye LeftEye
        {
            get { return leftEye; }
            set { leftEye = value; }
        }

        public AvatarEye RightEye
        {
            get { return rightEye; }
            set { rightEye = value; }
        }

        public AvatarEyebrow LeftEyebrow
        {
            get { return leftEyebrow; }
            set { leftEyebrow = value; }
        }

        public AvatarEyebrow RightEyebrow
        {
            get { return rightEyebrow; }
            set { rightEyebrow = value; }
        }

        public AvatarMouth Mouth
        {
            get { return mouth; }
            set { mouth = value; }
        }
    }
}
