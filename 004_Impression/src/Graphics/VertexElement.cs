namespace Impression.Graphics
{
    /// <summary>
    /// One element of a vertex: its byte offset in the vertex, its format, its usage, and which
    /// element of that usage it is.
    /// </summary>
    public struct VertexElement
    {
        private int _offset;

        private VertexElementFormat _format;

        private VertexElementUsage _usage;

        private int _usageIndex;

        public VertexElement(int offset, VertexElementFormat elementFormat, VertexElementUsage elementUsage, int usageIndex)
        {
            _offset = offset;
            _format = elementFormat;
            _usage = elementUsage;
            _usageIndex = usageIndex;
        }

        public int Offset
        {
            get { return _offset; }
        }

        public VertexElementFormat VertexElementFormat
        {
            get { return _format; }
        }

        public VertexElementUsage VertexElementUsage
        {
            get { return _usage; }
        }

        public int UsageIndex
        {
            get { return _usageIndex; }
        }
    }
}
