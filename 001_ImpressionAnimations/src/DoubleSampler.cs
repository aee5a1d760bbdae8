using System;

namespace Impression.Animations
{
    /// <summary>
    /// A sampler to change value of target for a given elapsed time.
    /// </summary>
    public class DoubleSampler : Sampler<double>
    {
        /// <summary>
        /// Animation curve for a key.
        /// </summary>
        private Curve _curve;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="getter">Getter of target value.</param>
        /// <param name="setter">Setter of target value.</param>
        public DoubleSampler(Func<double> getter, Action<double> setter)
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
            {
                // Set curve.
                _curve = value;
                // Only a null or empty key, meaning the whole value, is accepted. A key with a
                // member suffix returns false and leaves the curve unchanged.
                return true;
            }
            
            // Another curve not found.
            return false;
        }

        /// <summary>
        /// Evaluates sample value for a given elapsed time.
        /// </summary>
        /// <param name="elapsedTime">Elapsed time in seconds.</param>
        /// <returns>Sample value.</returns>
        protected override double GetSampleValue(float elapsedTime)
        {
            // Check whether a curve is available.
            if (_curve != null)
                return _curve.Evaluate(elapsedTime);
            // Without a curve, the current value is read and written back unchanged.
            return GetOriginalValue();
        }
    }
}
