// Stand-in for the BoxCollider library: CollisionMesh, a model's triangles hit by line segments.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BoxCollider
{
    /// <summary>
    /// The triangles of a model, placed by a transform, that a moving point can hit. The
    /// triangles are read from the model's vertex and index buffers, each mesh placed by its bone.
    /// </summary>
    public class CollisionMesh
    {
        #region Fields
        /// <summary>Triangle corners in model space, three per triangle.</summary>
        private readonly Vector3[] modelCorners;

        /// <summary>The same corners moved by the transform.</summary>
        private readonly Vector3[] worldCorners;
        #endregion

        #region Initialization
        /// <summary>
        /// Collects the model's triangles. subdivisions is the library's box subdivision level;
        /// the stand-in tests every triangle, which gives the same hits, so it needs none.
        /// </summary>
        public CollisionMesh(Model model, uint subdivisions)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            Matrix[] boneTransforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(boneTransforms);

            List<Vector3> corners = new List<Vector3>();
            foreach (ModelMesh mesh in model.Meshes)
            {
                Matrix meshTransform = mesh.ParentBone != null ?
                    boneTransforms[mesh.ParentBone.Index] : Matrix.Identity;

                foreach (ModelMeshPart part in mesh.MeshParts)
                    AddPartTriangles(mesh, part, meshTransform, corners);
            }

            modelCorners = corners.ToArray();
            worldCorners = (Vector3[])modelCorners.Clone();
        }

        /// <summary>
        /// Adds the part's triangles (a triangle list) to corners. Each vertex's position is the
        /// first three floats of the vertex; indices count from the part's base vertex.
        /// </summary>
        private static void AddPartTriangles(ModelMesh mesh, ModelMeshPart part, Matrix transform,
            List<Vector3> corners)
        {
            if (part.PrimitiveCount <= 0 || part.NumVertices <= 0)
                return;

            // Read the buffers from their start up to the end of the part.
            int vertexBytes = part.StreamOffset + (part.BaseVertex + part.NumVertices) * part.VertexStride;
            byte[] vertexData = new byte[vertexBytes];
            mesh.VertexBuffer.GetData(vertexData);

            int indexCount = part.StartIndex + part.PrimitiveCount * 3;
            int[] indices = new int[indexCount];
            if (mesh.IndexBuffer.IndexElementSize == IndexElementSize.SixteenBits)
            {
                ushort[] shortIndices = new ushort[indexCount];
                mesh.IndexBuffer.GetData(shortIndices);
                for (int i = 0; i < indexCount; i++)
                    indices[i] = shortIndices[i];
            }
            else
            {
                mesh.IndexBuffer.GetData(indices);
            }

            for (int i = part.StartIndex; i < indexCount; i++)
            {
                int offset = part.StreamOffset + (part.BaseVertex + indices[i]) * part.VertexStride;
                Vector3 position = new Vector3(
                    BitConverter.ToSingle(vertexData, offset),
                    BitConverter.ToSingle(vertexData, offset + 4),
                    BitConverter.ToSingle(vertexData, offset + 8));
                corners.Add(Vector3.Transform(position, transform));
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Places the mesh in the world.
        /// </summary>
        public void SetTransform(Matrix transform)
        {
            for (int i = 0; i < modelCorners.Length; i++)
                worldCorners[i] = Vector3.Transform(modelCorners[i], transform);
        }

        /// <summary>
        /// Whether the segment from start to end hits a triangle. On a hit, gives the nearest
        /// one: its distance from start, the point hit, and the triangle's unit normal turned
        /// towards start.
        /// </summary>
        public bool PointIntersect(Vector3 start, Vector3 end, out float distance,
            out Vector3 position, out Vector3 normal)
        {
            distance = 0.0f;
            position = Vector3.Zero;
            normal = Vector3.Zero;

            Vector3 direction = end - start;
            float nearest = float.MaxValue;
            bool hit = false;

            for (int i = 0; i + 2 < worldCorners.Length; i += 3)
            {
                Vector3 a = worldCorners[i];
                Vector3 edge1 = worldCorners[i + 1] - a;
                Vector3 edge2 = worldCorners[i + 2] - a;

                // Moller-Trumbore: solve start + t * direction = a + u * edge1 + v * edge2.
                Vector3 p = Cross(direction, edge2);
                float determinant = Vector3.Dot(edge1, p);
                if (Math.Abs(determinant) < 1e-12f)
                    continue;

                float inverse = 1.0f / determinant;
                Vector3 s = start - a;
                float u = Vector3.Dot(s, p) * inverse;
                if (u < 0.0f || u > 1.0f)
                    continue;

                Vector3 q = Cross(s, edge1);
                float v = Vector3.Dot(direction, q) * inverse;
                if (v < 0.0f || u + v > 1.0f)
                    continue;

                float t = Vector3.Dot(edge2, q) * inverse;
                if (t < 0.0f || t > 1.0f || t >= nearest)
                    continue;

                nearest = t;
                hit = true;
                position = start + direction * t;
                normal = Vector3.Normalize(Cross(edge1, edge2));
                if (Vector3.Dot(normal, direction) > 0.0f)
                    normal = -normal;
            }

            if (hit)
                distance = direction.Length() * nearest;
            return hit;
        }

        /// <summary>
        /// The cross product a x b.
        /// </summary>
        private static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(
                a.Y * b.Z - a.Z * b.Y,
                a.Z * b.X - a.X * b.Z,
                a.X * b.Y - a.Y * b.X);
        }
        #endregion
    }
}
