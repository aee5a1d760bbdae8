using System;

namespace Impression.Animations.Easing
{
    public class Elastic
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the Elastic class.
        /// </summary>
        public Elastic()
        {
        }
        #endregion Constructors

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
            // At t = 0 the formula's 2^(10·(0−1)) factor is 1/1024, not zero, so without this case
            // it would miss b by up to c/1024.
            if (t == 0.0f)
                return b;
            // The division is stored back into t, so t is now the 0..1 ratio.
            if ((t = t / d) == 1.0f)
                return b + c;

            // The period is 0.3 of the duration, about 3.3 swings over the clip. The
            // quarter-period shift makes the sine equal -1 at t/d = 1, so the formula ends at b +
            // c. t is shifted to -1..0 inside the Pow call, and the Sin uses that shifted value.
            float p = d * (0.3f);
            float shift = (p / 4);
            return -(float)(c * Math.Pow(2.0d, 10f * (t = t - 1f)) * Math.Sin((t * d - shift) * (2 * Math.PI) / p)) + b;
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
            if (t == 0.0f)
                return b;
            if ((t = t / d) == 1.0f)
                return b + c;

            float p = d * (0.3f);
            float shift = (p / 4);
            // The mirror of EaseIn. The 2^(-10·t/d) decay starts at 1, where the sine is -1 and
            // the result is b. At t = d the formula would miss b + c by up to c/1024, hence the
            // check above.
            return (float)(c * Math.Pow(2.0d, -10f * t) * Math.Sin((t * d - shift) * (2 * Math.PI) / p) + c + b);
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
            if (t == 0.0f)
                return b;
            // t is rescaled to 0..2, with 2 as the end.
            if ((t = t / (d / 2.0f)) == 2.0f)
                return b + c;

            // The period is stretched by 1.5 to 0.45 of the duration. Each half is scaled by 0.5,
            // so both halves give b + c/2 at t = 1.
            float p = d * (0.3f * 1.5f);
            float amplitude = c;
            float shift = (p / 4);

            if (t < 1.0f)
            {
                return -0.5f * (float)(amplitude * Math.Pow(2.0d, 10f * (t = t - 1f)) * Math.Sin((t * d - shift) * (2 * Math.PI) / p)) + b;
            }
            return (float)(amplitude * Math.Pow(2.0d, -10f * (t = t - 1f)) * Math.Sin((t * d - shift) * (2 * Math.PI) / p) * 0.5 + c + b);
        }
    }
}
