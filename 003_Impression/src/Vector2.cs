/*
 * Two-float vectors whose + and - act on each component on its own; for example, (1, 2) - (3, 1)
 * gives (-2, 1).
 */
namespace Impression
{
    /// <summary>
    /// A two-component vector of floats.
    /// </summary>
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X + b.X, a.Y + b.Y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X - b.X, a.Y - b.Y);
        }
    }
}
