/*
 * Integer points with component-wise + and -; for example, (2, 3) + (5, -1) gives (7, 2).
 */
namespace Impression
{
    /// <summary>
    /// A point of two ints.
    /// </summary>
    public struct Point
    {
        public int X;
        public int Y;

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public static Point operator +(Point a, Point b)
        {
            return new Point(a.X + b.X, a.Y + b.Y);
        }

        /// <summary>
        /// Gives the offset from b to a.
        /// </summary>
        public static Point operator -(Point a, Point b)
        {
            return new Point(a.X - b.X, a.Y - b.Y);
        }
    }
}
