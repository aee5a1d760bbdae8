namespace Impression.Animations.Easing
{
    public static class Bounce
    {
        /// <summary>
        /// Eases out and simulates the effect of a bouncing ball at the end of animation.
        /// </summary>
        /// <param name="t">Specifies the elapsed time, 0 &lt=; t &gt;= duration</param>
        /// <param name="b">Specifies the value of the start position, b is in range (0..1).</param>
        /// <param name="c">Specifies the value of change between the end position and the start position c is in range (0..1).</param>
        /// <param name="d">Specifies the duration of the animation. d is in range (0..1).</param>
        /// <returns>Interpolates value.</returns>
        public static float EaseOut(float t, float b, float c, float d)
        {
            // Four parabola pieces split t/d at 1/2.75, 2/2.75 and 2.5/2.75. 7.5625 is 2.75
            // squared, so the first piece reaches b + c at t/d = 1/2.75.
            if ((t = t / d) < (1 / 2.75))
            {
                return c * (7.5625f * t * t) + b;
            }
            else if (t < (2 / 2.75))
            {
                float scale = c;
                float factor = 7.5625f;
                float shifted = t - (1.5f / 2.75f);
                t = shifted;
                // Each later piece is centred on its segment's midpoint. The pieces drop to 0.75c,
                // 0.9375c and then 0.984375c above b, and return to b + c at both segment edges.
                return scale * (factor * (shifted) * t + .75f) + b;
            }
            else if (t < (2.5 / 2.75))
            {
                float scale = c;
                float factor = 7.5625f;
                float shifted = t - (2.25f / 2.75f);
                t = shifted;
                return scale * (factor * (shifted) * t + .9375f) + b;
            }
            else
            {
                float scale = c;
                float factor = 7.5625f;
                float shifted = t - (2.625f / 2.75f);
                t = shifted;
                // At t = d, shifted is 0.125/2.75, which gives 0.015625 + 0.984375 = 1, so the end
                // value is b + c.
                return scale * (factor * (shifted) * t + .984375f) + b;
            }
        }
        /// <summary>
        /// Eases in and simulates the effect of a bouncing ball at the beginning of animation.
        /// </summary>
        /// <param name="t">Specifies the elapsed time, 0 &lt=; t &gt;= duration</param>
        /// <param name="b">Specifies the value of the start position, b is in range (0..1).</param>
        /// <param name="c">Specifies the value of change between the end position and the start position c is in range (0..1).</param>
        /// <param name="d">Specifies the duration of the animation. d is in range (0..1).</param>
        /// <returns>Interpolates value.</returns>
        public static float EaseIn(float t, float b, float c, float d)
        {
            // A time-reversed mirror of EaseOut. At t = 0, EaseOut(d) is c, so the result is b.
            return c - EaseOut(d - t, 0, c, d) + b;
        }

        /// <summary>
        /// Eases in and out using a Bounce function at the beginning and at the end of animation.
        /// </summary>
        /// <param name="t">Specifies the elapsed time, 0 &lt=; t &gt;= duration</param>
        /// <param name="b">Specifies the value of the start position, b is in range (0..1).</param>
        /// <param name="c">Specifies the value of change between the end position and the start position c is in range (0..1).</param>
        /// <param name="d">Specifies the duration of the animation. d is in range (0..1).</param>
        /// <returns>Interpolates value.</returns>
        public static float EaseInOut(float t, float b, float c, float d)
        {
            // Each half runs the full-duration curve on doubled time and halves it. The second
            // half is offset by c/2, so at t = d/2 both halves give b + c/2.
            if (t < d / 2.0f) return EaseIn(t * 2.0f, 0f, c, d) * .5f + b;
            else return EaseOut(t * 2f - d, 0f, c, d) * .5f + c * .5f + b;
        }
    }
}
