// Stand-in for XNA 3.1: models. The loaded placeholder is a model with no meshes and no bones, so
// the game's loops over its meshes run zero times; drawing a mesh draws nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A model: meshes placed by a hierarchy of bones.
    /// </summary>
    public class Model
    {
        #region Fields

        private readonly ModelMeshCollection meshes;
        private readonly ModelBoneCollection bones;

        #endregion

        #region Initialization

        /// <summary>
        /// The blank placeholder a content load makes: no meshes, no bones.
        /// </summary>
        private Model()
        {
            meshes = new ModelMeshCollection(new List<ModelMesh>());
            bones = new ModelBoneCollection(new List<ModelBone>());
        }

        #endregion

        #region Properties

        /// <summary>The meshes.</summary>
        public ModelMeshCollection Meshes
        {
            get { return meshes; }
        }

        /// <summary>The bones, parents before children.</summary>
        public ModelBoneCollection Bones
        {
            get { return bones; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills destinationBoneTransforms with each bone's transform relative to the model
        /// (its own transform times its parents').
        /// </summary>
        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            if (destinationBoneTransforms == null)
            {
                throw new ArgumentNullException("destinationBoneTransforms");
            }
            if (destinationBoneTransforms.Length < bones.Count)
            {
                throw new ArgumentOutOfRangeException("destinationBoneTransforms");
            }
            for (int i = 0; i < bones.Count; i++)
            {
                ModelBone bone = bones[i];
                destinationBoneTransforms[i] = bone.Parent == null
                    ? bone.Transform
                    : bone.Transform * destinationBoneTransforms[bone.Parent.Index];
            }
        }

        #endregion
    }

    /// <summary>
    /// A bone: a transform relative to its parent.
    /// </summary>
    public sealed class ModelBone
    {
        /// <summary>The bone's index in Model.Bones.</summary>
        public int Index { get; internal set; }

        /// <summary>The parent bone, or null for the root.</summary>
        public ModelBone Parent { get; internal set; }

        /// <summary>The transform relative to the parent.</summary>
        public Matrix Transform { get; set; }
    }

    /// <summary>
    /// A mesh: parts sharing a vertex and an index buffer, placed by a bone.
    /// </summary>
    public sealed class ModelMesh
    {
        #region Properties

        /// <summary>The bone that places the mesh.</summary>
        public ModelBone ParentBone { get; internal set; }

        /// <summary>The mesh's parts.</summary>
        public ModelMeshPartCollection MeshParts { get; internal set; }

        /// <summary>The effects of the mesh's parts.</summary>
        public ModelEffectCollection Effects { get; internal set; }

        /// <summary>The vertices of all parts.</summary>
        public VertexBuffer VertexBuffer { get; internal set; }

        /// <summary>The indices of all parts.</summary>
        public IndexBuffer IndexBuffer { get; internal set; }

        #endregion

        #region Methods

        /// <summary>
        /// Draws every part with its effect (draws nothing).
        /// </summary>
        public void Draw()
        {
        }

        /// <summary>
        /// Draws every part with its effect, saving the device state or not (draws nothing).
        /// </summary>
        public void Draw(SaveStateMode saveStateMode)
        {
        }

        #endregion
    }

    /// <summary>
    /// A part of a mesh: a range of its buffers drawn with one effect.
    /// </summary>
    public sealed class ModelMeshPart
    {
        /// <summary>The effect the part is drawn with.</summary>
        public Effect Effect { get; set; }

        /// <summary>The vertex layout.</summary>
        public VertexDeclaration VertexDeclaration { get; internal set; }

        /// <summary>Byte offset of the part's vertices in the vertex buffer.</summary>
        public int StreamOffset { get; internal set; }

        /// <summary>Bytes per vertex.</summary>
        public int VertexStride { get; internal set; }

        /// <summary>Index of the first vertex.</summary>
        public int BaseVertex { get; internal set; }

        /// <summary>Number of vertices.</summary>
        public int NumVertices { get; internal set; }

        /// <summary>First index in the index buffer.</summary>
        public int StartIndex { get; internal set; }

        /// <summary>Number of triangles.</summary>
        public int PrimitiveCount { get; internal set; }
    }

    /// <summary>
    /// A model's meshes.
    /// </summary>
    public sealed class ModelMeshCollection : ReadOnlyCollection<ModelMesh>
    {
        internal ModelMeshCollection(IList<ModelMesh> meshes)
            : base(meshes)
        {
        }
    }

    /// <summary>
    /// A model's bones.
    /// </summary>
    public sealed class ModelBoneCollection : ReadOnlyCollection<ModelBone>
    {
        internal ModelBoneCollection(IList<ModelBone> bones)
            : base(bones)
        {
        }
    }

    /// <summary>
    /// A mesh's parts.
    /// </summary>
    public sealed class ModelMeshPartCollection : ReadOnlyCollection<ModelMeshPart>
    {
        internal ModelMeshPartCollection(IList<ModelMeshPart> parts)
            : base(parts)
        {
        }
    }

    /// <summary>
    /// The effects of a mesh's parts.
    /// </summary>
    public sealed class ModelEffectCollection : ReadOnlyCollection<Effect>
    {
        internal ModelEffectCollection(IList<Effect> effects)
            : base(effects)
        {
        }
    }
}
