/*
 * Sizes of two floats with component-wise + and -; nothing clamps the result, so subtracting a
 * larger size gives a negative width or height.
 */
namespace Impression.Drawing
{
    /// <summary>
    /// A size of two floats.
    /// </summary>
    public struct SizeF
    {
        public float Width;
        public float Height;

        public SizeF(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public static SizeF operator +(SizeF a, SizeF b)
        {
            return new SizeF(a.Width + b.Width, a.Height + b.Height);
        }

        /// <summary>
        /// For example, (3, 5) - (4, 2) gives (-1, 3).
        /// </summary>
        public static SizeF operator -(SizeF a, SizeF b)
        {
            return new SizeF(a.Width - b.Width, a.Height - b.Height);
        }
    }
}
