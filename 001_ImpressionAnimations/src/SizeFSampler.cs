/*
 * Animates a SizeF by sampling separate width and height curves at an elapsed time. SetCurve binds
 * a curve to a channel by the key's suffix, and GetSampleValue starts from the original value and
 * overwrites only the channels that have a curve, so a size with just a width curve keeps its
 * original height.
 */
using System;
using Impression.Drawing;

namespace Impression.Animations
{
    /// <summary>
    /// Sizef동형의 object의 변화를 애니메이션합니다.
    /// </summary>
    public class SizeFSampler : Sampler<SizeF>
    {
        /// <summary>
        /// Suffixes include the dot, so "Size.Width" matches but a key such as "MaxWidth" does not.
        /// </summary>
        private static readonly string Width_Key = ".Width";
        private static readonly string Height_Key = ".Height";

        //width, height
        private Curve _widthCurve;
        private Curve _heightCurve;

        public SizeFSampler(Func<SizeF> getter, Action<SizeF> setter)
            : base(getter, setter)
        { }

        /// <summary>
        /// Returns true when the key selects a channel and false for null, empty or unknown keys;
        /// EndsWith is case-sensitive, so ".width" is not matched.
        /// </summary>
        public override bool SetCurve(string key, Curve value)
        {
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }

            if (key.EndsWith(Width_Key))
            {
                // A null value is stored as given and turns the width channel back to the original
                // value.
                _widthCurve = value;
                return true;
            }
            else if (key.EndsWith(Height_Key))
            {
                _heightCurve = value;
                return true;
            }            

            return false;
        }

        /// <summary>
        /// For an original (40, 30) with only a width curve giving 55 at this time, the sample is
        /// (55, 30).
        /// </summary>
        protected override SizeF GetSampleValue(float elapsedTime)
        {
            SizeF originValue = GetOriginalValue();

            if (_widthCurve != null)
            {
                originValue.Width = _widthCurve.Evaluate(elapsedTime);
            }

            if (_heightCurve != null)
            {
                originValue.Height = _heightCurve.Evaluate(elapsedTime);
            }

            return originValue;
        }
    }
}
