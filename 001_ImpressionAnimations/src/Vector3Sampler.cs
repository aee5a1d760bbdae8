/*
 * Animates a Vector3 by sampling separate X, Y and Z curves at an elapsed time. SetCurve binds a
 * curve to one axis by the key's suffix, and GetSampleValue starts from the original value and
 * replaces only the axes that have a curve, so untouched axes keep their original values.
 */
using System;

namespace Impression.Animations
{
    /// <summary>
    /// Vector3 동형의 object의 변화를 애니메이션합니다.
    /// </summary>
    public class Vector3Sampler : Sampler<Vector3>
    {
        /// <summary>
        /// The dot is part of each suffix, so "Rotation.Z" matches while a key ending in a bare "Z"
        /// does not.
        /// </summary>
        private static readonly string X_Key = ".X";
        private static readonly string Y_Key = ".Y";
        private static readonly string Z_Key = ".Z";

        //Vector3
        private Curve _xCurve;
        private Curve _yCurve;
        private Curve _zCurve;

        public Vector3Sampler(Func<Vector3> getter, Action<Vector3> setter)
            : base(getter, setter)
        { }

        /// <summary>
        /// Returns true when the key selects an axis and false for null, empty or unknown keys;
        /// each call binds one axis, and EndsWith is case-sensitive.
        /// </summary>
        public override bool SetCurve(string key, Curve value)
        {
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }

            if (key.EndsWith(X_Key))
            {
                // A later call with the same suffix replaces the earlier curve; a null value makes
                // the axis fall back to the original.
                _xCurve = value;
                return true;
            }
            else if (key.EndsWith(Y_Key))
            {
                _yCurve = value;
                return true;
            }
            else if (key.EndsWith(Z_Key))
            {
                _zCurve = value;
                return true;
            }

            return false;
        }

        protected override Vector3 GetSampleValue(float elapsedTime)
        {
            // For an original (1, 2, 3) with curves only on X and Z giving 0 and 9, the sample is
            // (0, 2, 9).
            Vector3 originValue = GetOriginalValue();

            if (_xCurve != null)
            {
                originValue.X = _xCurve.Evaluate(elapsedTime);
            }

            if (_yCurve != null)
            {
                originValue.Y = _yCurve.Evaluate(elapsedTime);
            }

            if (_zCurve != null)
            {
                originValue.Z = _zCurve.Evaluate(elapsedTime);
            }

            return originValue;
        }
    }
}
