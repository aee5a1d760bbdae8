using System;

namespace Impression.Animations.Easing
{
    public static class Circular
    {
        /// <summary>
        /// Eases in and backups at the beginning of animation.
        /// </summary>
        /// <param name="t">Specifies the elapsed time, 0 &lt=; t &gt;= duration</param>
        /// <param name="b">Specifies the value of the start position, b is in range (0..1).</param>
        /// <param name="c">Specifies the value of change between the end position and the start position c is in range (0..1).</param>
        /// <param name="d">Specifies the duration of the animation. d is in range (0..1).</param>
        /// <returns>Interpolates value.</returns>
        public static float EaseIn(float t, float b, float c, float d)
        {
            float scale = -c;
            float one = 1;
            float ratio = t / d;
            t = ratio;
            // A quarter circle rising from b: at t/d = 0.5 it gives b + 0.134c. For t outside 0..d
            // the square-root argument turns negative and Math.Sqrt returns NaN.
            return scale * ((float)Math.Sqrt(one - ratio * t) - 1) + b;
        }

        /// <summary>
        /// Eases out and backups at the end of animation.
        /// </summary>
        /// <param name="t">Specifies the elapsed time, 0 &lt=; t &gt;= duration</param>
        /// <param name="b">Specifies the value of the start position, b is in range (0..1).</param>
        /// <param name="c">Specifies the value of change between the end position and the start position c is in range (0..1).</param>
        /// <param name="d">Specifies the duration of the animation. d is in range (0..1).</param>
        /// <returns>Interpolates value.</returns>
        public static float EaseOut(float t, float b, float c, float d)
        {
            float scale = c;
            float one = 1.0f;
            float ratio = t / d - 1f;
            t = ratio;
            // ratio runs -1..0. At t/d = 0.5 the result is b + 0.866c.
            return scale * (float)Math.Sqrt(one - ratio * t) + b;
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
            // t is rescaled to 0..2. Each half is a quarter circle of height c/2, and the two meet
            // at b + c/2 when t = 1.
            if ((t = t / (d / 2.0f)) < 1.0f)
            {
                return -c / 2.0f * ((float)Math.Sqrt(1f - t * t) - 1f) + b;
            }
            float half = c / 2;
            float one = 1.0f;
            float shifted = t - 2;
            t = shifted;
            // shifted runs -1..0, which gives b + c at t = 2.
            return half * ((float)Math.Sqrt(one - shifted * t) + 1f) + b;
        }
    }
}
