using System;

namespace Impression.Animations.Easing
{
    public static class Sinusoidal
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
            // This is 1 − cos of a quarter turn. At t/d = 0.5 the result is b + 0.293c.
            return -c * ((float)Math.Cos(t / d * (Math.PI / 2))) + c + b;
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
            // At t/d = 0.5 the result is b + 0.707c.
            return c * ((float)Math.Sin(t / d * (Math.PI / 2))) + b;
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
            // Half a cosine period spans the whole duration, giving b + 0.146c at t/d = 0.25 and b
            // + c/2 at the midpoint. Unlike the polynomial curves, it needs no branch.
            return -c / 2.0f * ((float)Math.Cos((Math.PI) * t / d) - 1f) + b;
        }
    }
}
