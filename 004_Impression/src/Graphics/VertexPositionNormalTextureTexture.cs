/*
 * A vertex holding a position, a normal and two texture coordinates, with its memory layout
 * described by one VertexDeclaration that the static constructor builds once. Both the struct
 * instances and the IVertexType interface return that same declaration. Equality is decided by
 * comparing all four fields.
 */
using System;
using System.Runtime.InteropServices;

namespace Impression.Graphics
{
    /// <summary>
    /// Pack = 1 keeps the fields back to back without padding, so the memory layout matches the
    /// offsets 0, 12, 24 and 32 and the 40-byte stride given in the declaration.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VertexPositionNormalTextureTexture : IVertexType
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 TextureCoordinate0;
        public Vector2 TextureCoordinate1;

        /// <summary>
        /// Assigned once by the static constructor and shared by every instance.
        /// </summary>
        public static readonly VertexDeclaration VertexDeclaration;

        /// <summary>
        /// The explicit interface implementation returns the static field, so code holding only an
        /// IVertexType gets the same declaration object.
        /// </summary>
        VertexDeclaration IVertexType.VertexDeclaration
        {
            get
            {
                return VertexDeclaration;
            }
        }

        public VertexPositionNormalTextureTexture(Vector3 position, Vector3 normal, Vector2 textureCoordinate0, Vector2 textureCoordinate1)
        {
            Position = position;
            Normal = normal;
            TextureCoordinate0 = textureCoordinate0;
            TextureCoordinate1 = textureCoordinate1;
        }

        static VertexPositionNormalTextureTexture()
        {
            // Offsets follow field order, treating each Vector3 as 12 bytes and each Vector2 as 8:
            // 0+12=12, 12+12=24, 24+8=32. The two texture coordinates share a usage and are told
            // apart by usage index 0 and 1.
            var elements = new[]
            {
                new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0), 
                new VertexElement(12, VertexElementFormat.Vector3, VertexElementUsage.Normal, 0), 
                new VertexElement(24, VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate, 0),
                new VertexElement(32, VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate, 1),
            };
            // The stride of 40 is the last offset, 32, plus 8 for the final Vector2.
            VertexDeclaration = new VertexDeclaration(40, elements) { Name = "VertexPositionNormalTextureTexture.VertexDeclaration" };
        }

        public override int GetHashCode()
        {
            return this.GetHash();
        }

        public override string ToString()
        {
            return String.Format(
                "{{Position:{0} Normal:{1} TextureCoordinate0:{2} TextureCoordinate1:{3}}}",
                this.Position,
                this.Normal,
                this.TextureCoordinate0,
                this.TextureCoordinate1);
        }


        /// <summary>
        /// Returns false for null or for any boxed type other than this struct; otherwise it
        /// unboxes and uses the == operator.
        /// </summary>
        public override bool Equals(Object other)
        {
            return (other is VertexPositionNormalTextureTexture) ? this == (VertexPositionNormalTextureTexture)other : false;
        }

        /// <summary>
        /// Equal only when every field's Equals holds; Normal is checked first and the check stops
        /// at the first mismatch.
        /// </summary>
        public static bool operator ==(VertexPositionNormalTextureTexture value1, VertexPositionNormalTextureTexture value2)
        {
            return value1.Normal.Equals(value2.Normal)
                && value1.Position.Equals(value2.Position)
                && value1.TextureCoordinate0.Equals(value2.TextureCoordinate0)
                && value1.TextureCoordinate1.Equals(value2.TextureCoordinate1);
        }

        /// <summary>
        /// This is the exact negation of ==, written out field by field, so both operators must be
        /// changed together when a field is added.
        /// </summary>
        public static bool operator !=(VertexPositionNormalTextureTexture value1, VertexPositionNormalTextureTexture value2)
        {
            return !value1.Normal.Equals(value2.Normal)
                || !value1.Position.Equals(value2.Position)
                || !value1.TextureCoordinate0.Equals(value2.TextureCoordinate0)
                || !value1.TextureCoordinate1.Equals(value2.TextureCoordinate1);
        }
    }
}
