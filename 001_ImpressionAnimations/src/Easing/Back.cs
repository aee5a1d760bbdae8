namespace Impression.Animations.Easing
{
    /// <summary>
    /// In every curve here, t runs 0..d, and the result is b at t = 0 and b + c at t = d. Back
    /// overshoots outside b..b + c before it settles.
    /// </summary>
    public static class Back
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
            float scale = c;
            float ratio = t / d;
            t = ratio;
            // 2.70158 is the overshoot 1.70158 plus 1. The curve dips below b: at t/d = 0.5 it
            // gives b - 0.0877c, and it reaches b + c at t/d = 1.
            return scale * (ratio) * (t) * ((2.70158f * t) - 1.70158f) + b;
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
            float ratio = t / d - 1f;
            t = ratio;
            // ratio runs -1..0. At t/d = 0.5 the result is b + 1.0877c, overshooting the end
            // before settling at b + c.
            return scale * ((ratio) * t * ((2.70158f * t) + 1.70158f) + 1.0f) + b;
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
            float s = 1.70158f;
            // This assignment rescales t to 0..2 for both branches. The first branch scales s by
            // 1.525 to 2.5949. The second branch starts from the unscaled s and scales it the same
            // way.
            if ((t = t / (d / 2f)) < 1f)
            {
                float halfChange = c / 2f;
                float squared = t * t;
                
                float overshoot = s * (1.525f);
                s = overshoot;
                return halfChange * (squared * ((overshoot + 1f) * t - s)) + b;
            }
            float half = c / 2f;
            float shifted = t - 2.0f;
            t = shifted;
            float shiftedSquared = shifted * t;

            float scaledOvershoot = s * (1.525f);
            s = scaledOvershoot;
            // shifted runs -1..0. At the midpoint t = 1 it gives b + c/2, matching where the first
            // branch ends.
            return half * (shiftedSquared * ((scaledOvershoot + 1f) * t + s) + 2f) + b;
        }
    }
}
