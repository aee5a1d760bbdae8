/*
 * Four-float vectors with component-wise + and -, each of X, Y, Z and W handled on its own; for
 * example, (1, 2, 3, 4) + (1, 1, 1, 1) gives (2, 3, 4, 5).
 */
namespace Impression
{
    /// <summary>
    /// A four-component vector of floats.
    /// </summary>
    public struct Vector4
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vector4(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        public static Vector4 operator +(Vector4 a, Vector4 b)
        {
            return new Vector4(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W + b.W);
        }

        /// <summary>
        /// Gives a minus b, component by component.
        /// </summary>
        public static Vector4 operator -(Vector4 a, Vector4 b)
        {
            return new Vector4(a.X - b.X, a.Y - b.Y, a.Z - b.Z, a.W - b.W);
        }
    }
}
