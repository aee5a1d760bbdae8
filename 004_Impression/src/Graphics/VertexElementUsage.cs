namespace Impression.Graphics
{
    /// <summary>
    /// What one vertex element holds; content stores it as an Int32.
    /// </summary>
    public enum VertexElementUsage
    {
        Position,
        Normal,
        TextureCoordinate,
    }
}
