namespace Impression.Animations.Easing
{
    public static class Linear
    {
        /// <summary>
        /// Calculates a linear value.
        /// </summary>
        /// <param name="t">Specifies the elapsed time, 0 &lt=; t &gt;= duration</param>
        /// <param name="b">Specifies the value of the start position, b is in range (0..1).</param>
        /// <param name="c">Specifies the value of change between the end position and the start position c is in range (0..1).</param>
        /// <param name="d">Specifies the duration of the animation. d is in range (0..1).</param>
        /// <returns>Interpolates value.</returns>
        public static float Ease(float t, float b, float c, float d)
        {
            // Example: t = 0.25, d = 1, b = 0 and c = 10 give 2.5. With d = 0, float division
            // yields infinity or NaN, not an exception.
            return c * t / d + b;
        }
    }
}
