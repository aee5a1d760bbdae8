namespace Impression.Animations.Easing
{
    public static class Cubic
    {
        /// <summary>
        /// Eases in at the beginning of animation.
        /// </summary>
        /// <param name="t">Specifies the elapsed time, 0 &lt=; t &gt;= duration</param>
        /// <param name="b">Specifies the value of the start position, b is in range (0..1).</param>
        /// <param name="c">Specifies the value of change between the end position and the start position c is in range (0..1).</param>
        /// <param name="d">Specifies the duration of the animation. d is in range (0..1).</param>
        /// <returns>Interpolates value.</returns>
        public static float EaseIn(float t, float b, float c, float d)
        {
            float scale = c;
            float ratio = t / d;
            t = ratio;
            // At t/d = 0.5 the result is b + 0.125c.
            return scale * (ratio) * t * t + b;
        }
        /// <summary>
        /// Eases out at the end of animation.
        /// </summary>
        /// <param name="t">Specifies the elapsed time, 0 &lt=; t &gt;= duration</param>
        /// <param name="b">Specifies the value of the start position, b is in range (0..1).</param>
        /// <param name="c">Specifies the value of change between the end position and the start position c is in range (0..1).</param>
        /// <param name="d">Specifies the duration of the animation. d is in range (0..1).</param>
        /// <returns>Interpolates value.</returns>
        public static float EaseOut(float t, float b, float c, float d)
        {
            float scale = c;
            float ratio = t / d - 1;
            t = ratio;
            // ratio runs -1..0, so the cube stays negative until the end. At t/d = 0.5 the result
            // is b + 0.875c.
            return scale * ((ratio) * t * t + 1) + b;
        }
        /// <summary>
        /// Eases in and out at the beginning and at the end of animation.
        /// </summary>
        /// <param name="t">Specifies the elapsed time, 0 &lt=; t &gt;= duration</param>
        /// <param name="b">Specifies the value of the start position, b is in range (0..1).</param>
        /// <param name="c">Specifies the value of change between the end position and the start position c is in range (0..1).</param>
        /// <param name="d">Specifies the duration of the animation. d is in range (0..1).</param>
        /// <returns>Interpolates value.</returns>
        public static float EaseInOut(float t, float b, float c, float d)
        {
            // The assignment rescales t to 0..2 for both branches. The first half is c/2·t³.
            if ((t = t / (d / 2.0f)) < 1.0f) return c / 2.0f * t * t * t + b;
            float half = c / 2;
            float shifted = t - 2.0f;
            t = shifted;
            // shifted runs -1..0. It gives b + c/2 at t = 1, meeting the first half, and b + c at
            // t = 2.
            return half * ((shifted) * t * t + 2) + b;
        }
    }
}
