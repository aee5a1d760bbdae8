/*
 * Reads a vertex declaration from compiled content: a stream size, an element count, then four
 * integers per element giving offset, format, usage and usage index, which become VertexElements
 * passed with the stream size to the VertexDeclaration constructor.
 */
namespace Impression.Content
{
    public class VertexDeclarationReader : ContentTypeReader<Graphics.VertexDeclaration>
    {
        #region Construstor

        public VertexDeclarationReader()
            : base() { }

        #endregion

        #region Implementation

        /// <summary>
        /// Ignores existingInstance and always returns a new declaration.
        /// </summary>
        protected override Graphics.VertexDeclaration Read(ContentReader input, Graphics.VertexDeclaration existingInstance)
        {
            int streamSize = input.ReadInt32();

            int elementCount = input.ReadInt32();

            Graphics.VertexElement[] elements = new Graphics.VertexElement[elementCount];
            for (int i = 0; i < elementCount; i++)
            {
                int offset = input.ReadInt32();
                // Format and usage are cast directly from their stored integer values.
                Graphics.VertexElementFormat format = (Graphics.VertexElementFormat)input.ReadInt32();
                Graphics.VertexElementUsage usage = (Graphics.VertexElementUsage)input.ReadInt32();
                int usageIndex = input.ReadInt32();
                
                elements[i] = new Graphics.VertexElement(offset, format, usage, usageIndex);
            }

            return new Graphics.VertexDeclaration(streamSize, elements);
        }
        #endregion
    }
}
