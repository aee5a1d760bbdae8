/*
 * Converts between a packed value and a Vector4; the generic form also exposes the raw packed
 * value as T.
 */
namespace Impression.Graphics.PackedVector
{
    public interface IPackedVector
    {
        void PackFromVector4(Vector4 vector);
        Vector4 ToVector4();
    }

    public interface IPackedVector<T> : IPackedVector
    {
        T PackedValue { get; set; }
    }
}
