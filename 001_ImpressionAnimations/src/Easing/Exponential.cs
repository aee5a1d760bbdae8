/*
 * Exponential easing maps elapsed time t over duration d to a value from b toward b + c, returning
 * the endpoints exactly where the power term alone would miss them by about c/1024.
 */
using System;

namespace Impression.Animations.Easing
{
    public static class Exponential
    {
        public static float EaseIn(float t, float b, float c, float d)
        {
            return (t == 0.0f) ? b : (c * ((float)Math.Pow(2, 10f * (t / d - 1f))) + b);
        }
        public static float EaseOut(float t, float b, float c, float d)
        {
            return (t == d) ? b + c : (c * ((float)(-Math.Pow(2d, -10f * t / d) + 1)) + b);
        }
        public static float EaseInOut(float t, float b, float c, float d)
        {
            if (t == 0.0f) return b;
            if (t == d) return b + c;
            // t is rescaled to 0..2, so the first half uses 0..1; for example, t = d/4 becomes 0.5
            // and gives c/2 * 2^-5 + b.
            if ((t = t / (d / 2)) < 1) return c / 2.0f * (float)Math.Pow(2, 10 * (t - 1f)) + b;
            return c / 2.0f * (float)(-Math.Pow(2, -10f * (t = t - 1)) + 2) + b;
        }
    }
}
