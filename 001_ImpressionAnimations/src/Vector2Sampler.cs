/*
 * Animates a Vector2 by sampling separate X and Y curves at an elapsed time. SetCurve binds a
 * curve to an axis by the key's suffix; GetSampleValue starts from the original value and
 * overwrites only the axes that have a curve.
 */
using System;

namespace Impression.Animations
{
    /// <summary>
    /// Vector2 동형의 object의 변화를 애니메이션합니다.
    /// </summary>
    public class Vector2Sampler : Sampler<Vector2>
    {
        /// <summary>
        /// The dot is part of the suffix, so "Position.X" matches but "IndexX" does not.
        /// </summary>
        private static readonly string X_Key = ".X";
        private static readonly string Y_Key = ".Y";

        //Vector2
        private Curve _xCurve;
        private Curve _yCurve;

        public Vector2Sampler(Func<Vector2> getter, Action<Vector2> setter)
            : base(getter, setter)
        { }

        /// <summary>
        /// Returns true when the key selects an axis and false for null, empty or unknown keys;
        /// matching is case-sensitive.
        /// </summary>
        public override bool SetCurve(string key, Curve value)
        {
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }

            if (key.EndsWith(X_Key))
            {
                // Storing null turns this axis back to the original value at sample time.
                _xCurve = value;
                return true;
            }
            else if (key.EndsWith(Y_Key))
            {
                _yCurve = value;
                return true;
            }

            return false;
        }

        protected override Vector2 GetSampleValue(float elapsedTime)
        {
            // For an original (5, 7) with only a Y curve giving 2 at this time, the sample is (5,
            // 2).
            Vector2 originValue = GetOriginalValue();

            if (_xCurve != null)
            {
                originValue.X = _xCurve.Evaluate(elapsedTime);
            }

            if (_yCurve != null)
            {
                originValue.Y = _yCurve.Evaluate(elapsedTime);
            }

            return originValue;
        }
    }
}
