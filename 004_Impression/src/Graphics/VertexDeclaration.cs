namespace Impression.Graphics
{
    /// <summary>
    /// The layout of a vertex: its size in bytes and its elements.
    /// </summary>
    public class VertexDeclaration
    {
        private readonly int _vertexStride;

        private readonly VertexElement[] _elements;

        public VertexDeclaration(int vertexStride, VertexElement[] elements)
        {
            _vertexStride = vertexStride;
            _elements = elements;
        }

        public int VertexStride
        {
            get { return _vertexStride; }
        }

        public string Name { get; set; }

        /// <summary>
        /// A copy of the elements, in the order they were given.
        /// </summary>
        public VertexElement[] GetVertexElements()
        {
            return (VertexElement[])_elements.Clone();
        }
    }
}
