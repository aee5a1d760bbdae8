namespace Impression.Graphics
{
    /// <summary>
    /// The type of one vertex element; content stores it as an Int32.
    /// </summary>
    public enum VertexElementFormat
    {
        Vector2,
        Vector3,
    }
}
