// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GamerServices.AvatarRenderer (loads at once, keeps
// its matrices and lights, has a plain skeleton, and draws nothing).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Draws an avatar from a description. The stand-in has no avatar models: it is loaded at
    /// once, its skeleton is plain, and drawing does nothing.
    /// </summary>
    public class AvatarRenderer
    {
        #region Fields
        /// <summary>Number of bones in an avatar skeleton.</summary>
        public const int BoneCount = 71;

        /// <summary>Height of every bone above the root in the plain bind pose.</summary>
        private const float BoneHeight = 1.0f;

        private static readonly ReadOnlyCollection<Matrix> bindPose = CreateBindPose();
        private static readonly ReadOnlyCollection<int> parentBones = CreateParentBones();

        private Matrix world = Matrix.Identity;
        private Matrix view = Matrix.Identity;
        private Matrix projection = Matrix.Identity;
        private Vector3 lightDirection = new Vector3(0, -1, 0);
        private Vector3 lightColor = Vector3.One;
        #endregion

        #region Properties
        /// <summary>Whether the avatar's parts are loaded: at once, here.</summary>
        public bool IsLoaded
        {
            get { return true; }
        }

        /// <summary>
        /// Each bone's rest transform relative to its parent: the root (bone 0) at the avatar's
        /// feet, every other bone a child of the root, BoneHeight above it.
        /// </summary>
        public ReadOnlyCollection<Matrix> BindPose
        {
            get { return bindPose; }
        }

        /// <summary>Each bone's parent bone; -1 for the root.</summary>
        public ReadOnlyCollection<int> ParentBones
        {
            get { return parentBones; }
        }

        public Matrix World
        {
            get { return world; }
            set { world = value; }
        }

        public Matrix View
        {
            get { return view; }
            set { view = value; }
        }

        public Matrix Projection
        {
            get { return projection; }
            set { projection = value; }
        }

        public Vector3 LightDirection
        {
            get { return lightDirection; }
            set { lightDirection = value; }
        }

        public Vector3 LightColor
        {
            get { return lightColor; }
            set { lightColor = value; }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// A renderer for the avatar described; its looks are not drawn, so only the plain
        /// skeleton is kept.
        /// </summary>
        public AvatarRenderer(AvatarDescription avatarDescription)
        {
        }

        private static ReadOnlyCollection<Matrix> CreateBindPose()
        {
            Matrix[] pose = new Matrix[BoneCount];
            pose[0] = Matrix.Identity;
            for (int bone = 1; bone < BoneCount; bone++)
                pose[bone] = Matrix.CreateTranslation(0, BoneHeight, 0);
            return new ReadOnlyCollection<Matrix>(pose);
        }

        private static ReadOnlyCollection<int> CreateParentBones()
        {
            int[] parents = new int[BoneCount];
            parents[0] = -1;
            for (int bone = 1; bone < BoneCount; bone++)
                parents[bone] = 0;
            return new ReadOnlyCollection<int>(parents);
        }
        #endregion

        #region Draw
        /// <summary>
        /// Draws the avatar in the given pose and expression: nothing, as there are no pixels.
        /// </summary>
        public void Draw(IList<Matrix> bones, AvatarExpression expression)
        {
        }
        #endregion
    }
}
