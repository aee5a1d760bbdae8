/*
 * Lets a vertex type supply the declaration that describes its memory layout.
 */
namespace Impression.Graphics
{
    public interface IVertexType
    {
        VertexDeclaration VertexDeclaration { get; }
    }
}
