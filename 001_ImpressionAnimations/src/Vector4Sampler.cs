/*
 * Animates a Vector4 by sampling separate X, Y, Z and W curves at an elapsed time. SetCurve binds
 * a curve to one component by the key's suffix, and GetSampleValue starts from the original value
 * and replaces only the components that have a curve. This lets one animation drive, for example,
 * just W while X, Y and Z keep their original values.
 */
using System;

namespace Impression.Animations
{
    /// <summary>
    /// Vector4 동형의 object의 변화를 애니메이션합니다.
    /// </summary>
    public class Vector4Sampler : Sampler<Vector4>
    {
        /// <summary>
        /// The dot is part of each suffix, so "Color.W" matches but a key ending in a bare "W" does
        /// not.
        /// </summary>
        private static readonly string X_Key = ".X";
        private static readonly string Y_Key = ".Y";
        private static readonly string Z_Key = ".Z";
        private static readonly string W_Key = ".W";

        //Vector4
        private Curve _xCurve;
        private Curve _yCurve;
        private Curve _zCurve;
        private Curve _wCurve;

        public Vector4Sampler(Func<Vector4> getter, Action<Vector4> setter)
            : base(getter, setter)
        { }

        /// <summary>
        /// Returns true when the key selects a component and false for null, empty or unknown keys;
        /// each call binds one component, and EndsWith is case-sensitive.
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
                // the component fall back to the original.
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
            else if (key.EndsWith(W_Key))
            {
                _wCurve = value;
                return true;
            }

            return false;
        }

        protected override Vector4 GetSampleValue(float elapsedTime)
        {
            // For an original (1, 1, 1, 0.5) with only a W curve giving 1 at this time, the sample
            // is (1, 1, 1, 1).
            Vector4 originValue = GetOriginalValue();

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

            if (_wCurve != null)
            {
                originValue.W = _wCurve.Evaluate(elapsedTime);
            }

            return originValue;
        }
    }
}
