namespace Impression.Graphics
{
    /// <summary>
    /// A mesh: its vertices, its indices and the material it is drawn with.
    /// </summary>
    public class Model
    {
        public Model(VertexBuffer vertexBuffer, IndexBuffer indexBuffer, Material material)
        {
            VertexBuffer = vertexBuffer;
            IndexBuffer = indexBuffer;
            Material = material;
        }

        public VertexBuffer VertexBuffer { get; private set; }

        public IndexBuffer IndexBuffer { get; private set; }

        public Material Material { get; private set; }

        public string Name { get; set; }
    }
}
