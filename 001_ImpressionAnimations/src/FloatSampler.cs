using System;

namespace Impression.Animations
{
    /// <summary>
    /// A sampler to change value of target for a given elapsed time.
    /// </summary>
    public class FloatSampler : Sampler<float>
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
        public FloatSampler(Func<float> getter, Action<float> setter)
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
                // The curve is taken only for a null or empty key, which addresses the whole
                // float. Any other key returns false.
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
        protected override float GetSampleValue(float elapsedTime)
        {
            // Check whether a curve is available.
            if (_curve != null)
                return _curve.Evaluate(elapsedTime);
            // With no curve set, the target's current value is returned, so sampling writes it
            // back as it was.
            return GetOriginalValue();
        }
    }
}
