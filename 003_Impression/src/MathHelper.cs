using System;

namespace Impression
{
    /// <summary>
    /// Float helpers.
    /// </summary>
    public static class MathHelper
    {
        const float Epsilon = 1e-6f;

        /// <summary>
        /// True when the two values differ by no more than a small tolerance.
        /// </summary>
        public static bool Equal(float a, float b)
        {
            return Math.Abs(a - b) <= Epsilon;
        }
    }
}
