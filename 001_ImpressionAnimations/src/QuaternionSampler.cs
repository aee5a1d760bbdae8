using System;

namespace Impression.Animations
{
    /// <summary>
    /// Represent a function to change target value for a given elapsed time.
    /// </summary>
    public class QuaternionSampler : Sampler<Quaternion>
    {
        /// <summary>
        /// These are suffix keys for the four components. Any key ending in one of them sets that
        /// component's curve, and a later key with the same suffix replaces it.
        /// </summary>
        private static readonly string X_Key = ".X";
        private static readonly string Y_Key = ".Y";
        private static readonly string Z_Key = ".Z";
        private static readonly string W_Key = ".W";

        private Curve _xCurve;
        private Curve _yCurve;
        private Curve _zCurve;
        private Curve _wCurve;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="getter">Getter of target value.</param>
        /// <param name="setter">Setter of target value.</param>
        public QuaternionSampler(Func<Quaternion> getter, Action<Quaternion> setter)
            : base(getter, setter)
        {
        }

        /// <summary>
        /// Sets animation curve for a key.
        /// </summary>
        /// <param name="key">Animation curve key.</param>
        /// <param name="value">Animation curve value.</param>
        /// <returns>True when sampler uses curve, otherwise false.</returns>
        public override bool SetCurve(string key, Curve value)
        {
            // Check animation key.
            if (string.IsNullOrEmpty(key))
                return false;

            // Check animation key whether it's X curve.
            if (key.EndsWith(X_Key))
            {
                // Set X curve.
                _xCurve = value;
                return true;
            }

            // Check animation key whether it's Y curve.
            if (key.EndsWith(Y_Key))
            {
                // Set Y curve.
                _yCurve = value;
                return true;
            }

            // Check animation key whether it's Z curve.
            if (key.EndsWith(Z_Key))
            {
                // Set Z curve.
                _zCurve = value;
                return true;
            }

            // Check animation key whether it's W curve.
            if (key.EndsWith(W_Key))
            {
                // Set W curve.
                _wCurve = value;
                return true;
            }
            // Null, empty and unmatched keys return false.
            return false;
        }

        /// <summary>
        /// Evaluates sample value for a given elapsed time.
        /// </summary>
        /// <param name="elapsedTime">Elapsed time in seconds.</param>
        /// <returns>Sample value.</returns>
        protected override Quaternion GetSampleValue(float elapsedTime)
        {
            // Starts from the current rotation, so components without a curve keep their value.
            // Components are written as evaluated, with no cast. Nothing here renormalises the
            // result, so animating only some components can give a non-unit quaternion.
            var sampleValue = GetOriginalValue();

            // Evaluate X value.
            if (_xCurve != null)
                sampleValue.X = _xCurve.Evaluate(elapsedTime);

            if (_yCurve != null)
                sampleValue.Y = _yCurve.Evaluate(elapsedTime);

            if (_zCurve != null)
                sampleValue.Z = _zCurve.Evaluate(elapsedTime);

            if (_wCurve != null)
                sampleValue.W = _wCurve.Evaluate(elapsedTime);

            return sampleValue;
        }
    }
}
