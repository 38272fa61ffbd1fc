/*
 * Defines a 60-byte vertex with position, normal, one texture coordinate, three blend weights and
 * four blend indices, and the XNA vertex declaration that describes those fields by byte offset so
 * the struct works as an IVertexType.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JaldaFen
{
    public struct SkinnedMesh : IVertexType
    {
        public Vector3 p, n;
        public Vector2 tex1;
        public Vector3 blend;

        public Vector4 index;

        VertexDeclaration IVertexType.VertexDeclaration
        {
            get { return VertexDeclaration; }
        }

        /// <summary>
        /// Offsets count the floats before each field, giving 0, 12, 24, 32 and 44 bytes in the
        /// same order as the struct's fields.
        /// </summary>
        public static readonly VertexDeclaration VertexDeclaration = new VertexDeclaration(
            new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
            new VertexElement(sizeof(float) * 3, VertexElementFormat.Vector3, VertexElementUsage.Normal, 0),
            new VertexElement(sizeof(float) * 6, VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate, 0),
            new VertexElement(sizeof(float) * 8, VertexElementFormat.Vector3, VertexElementUsage.BlendWeight, 0),
            new VertexElement(sizeof(float) * 11, VertexElementFormat.Vector4, VertexElementUsage.BlendIndices, 0)



            );

        /// <summary>
        /// Zeroes only the blend weights; the indices and the other fields keep their values.
        /// </summary>
        public void Init()
        {
            this.blend.X = 0;
            this.blend.Y = 0;
            this.blend.Z = 0;

        }
    }
}
