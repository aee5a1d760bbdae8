using System;

namespace Impression.Animations
{
    /// <summary>
    /// A sampler to change value of target for a given elapsed time.
    /// </summary>
    public class PointSampler : Sampler<Point>
    {
        /// <summary>
        /// Keys match by suffix, so "Position.X" and "Offset.X" both set the X curve, and the later
        /// call wins.
        /// </summary>
        private static readonly string X_Key = ".X";
        private static readonly string Y_Key = ".Y";

        private Curve _xCurve;
        private Curve _yCurve;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="getter">Getter of target value.</param>
        /// <param name="setter">Setter of target value.</param>
        public PointSampler(Func<Point> getter, Action<Point> setter)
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
            // Null, empty and unmatched keys return false.
            return false;
        }

        /// <summary>
        /// Evaluates sample value for a given elapsed time.
        /// </summary>
        /// <param name="elapsedTime">Elapsed time in seconds.</param>
        /// <returns>Sample value.</returns>
        protected override Point GetSampleValue(float elapsedTime)
        {
            // Starts from the target's current value, so an axis without a curve is written back
            // as it was. The int casts truncate toward zero, so 3.9 becomes 3.
            var sampleValue = GetOriginalValue();

            // Evaluate X value.
            if (_xCurve != null)
                sampleValue.X = (int)_xCurve.Evaluate(elapsedTime);

            // Evaluate Y value.
            if (_yCurve != null)
                sampleValue.Y = (int)_yCurve.Evaluate(elapsedTime);

            return sampleValue;
        }
    }
}
