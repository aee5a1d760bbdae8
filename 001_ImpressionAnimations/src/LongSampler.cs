using System;

namespace Impression.Animations
{
    /// <summary>
    /// A sampler to change value of target for a given elapsed time.
    /// </summary>
    public class LongSampler : Sampler<long>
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
        public LongSampler(Func<long> getter, Action<long> setter)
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
                // Only a null or empty key selects the whole value. Other keys return false.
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
        protected override long GetSampleValue(float elapsedTime)
        {
            // Check whether a curve is available.
            if (_curve != null)
                return (long)_curve.Evaluate(elapsedTime);
            // The long cast truncates toward zero, so 2.7 gives 2 and -2.7 gives -2. Without a
            // curve, the current value is written back unchanged.
            return GetOriginalValue();
        }
    }
}
