/*
 * Holds a pair of colours that can be added and subtracted channel by channel, so the difference
 * between two pairs can be stored and added back to get the target pair exactly.
 */
namespace Impression.Drawing
{
    /// <summary>
    /// A pair of colours. + and - work channel by channel in wrapping byte arithmetic, so
    /// from + (to - from) is to.
    /// </summary>
    public struct Color2
    {
        Color _a;
        Color _b;

        public Color A
        {
            get { return _a; }
        }

        public Color B
        {
            get { return _b; }
        }

        public Color2(Color a, Color b)
        {
            _a = a;
            _b = b;
        }

        public static Color2 operator +(Color2 x, Color2 y)
        {
            return new Color2(Add(x._a, y._a, 1), Add(x._b, y._b, 1));
        }

        public static Color2 operator -(Color2 x, Color2 y)
        {
            return new Color2(Add(x._a, y._a, -1), Add(x._b, y._b, -1));
        }

        /// <summary>
        /// A sign of 1 adds and -1 subtracts; the int result is cast back to byte unchecked, so 10
        /// - 20 gives 246 and 246 + 20 gives 10 again.
        /// </summary>
        static Color Add(Color x, Color y, int sign)
        {
            Color result = x;
            result.R = unchecked((byte)(x.R + sign * y.R));
            result.G = unchecked((byte)(x.G + sign * y.G));
            result.B = unchecked((byte)(x.B + sign * y.B));
            result.A = unchecked((byte)(x.A + sign * y.A));
            return result;
        }
    }
}
