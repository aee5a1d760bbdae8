using System;

namespace Impression.Animations
{
    /// <summary>
    /// Represent a function to change target value for a given elapsed time.
    /// </summary>
    public class RectangleSampler : Sampler<Rectangle>
    {
        /// <summary>
        /// Same suffix matching as RectangleFSampler: ".X", ".Y", ".Width" and ".Height", tested in
        /// that order. A repeated suffix replaces the earlier curve.
        /// </summary>
        private static readonly string X_Key = ".X";
        private static readonly string Y_Key = ".Y";
        private static readonly string Width_Key = ".Width";
        private static readonly string Height_Key = ".Height";

        private Curve _xCurve;
        private Curve _yCurve;
        private Curve _widthCurve;
        private Curve _heightCurve;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="getter">Getter of target value.</param>
        /// <param name="setter">Setter of target value.</param>
        public RectangleSampler(Func<Rectangle> getter, Action<Rectangle> setter)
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

            // Check animation key whether it's Width curve.
            if (key.EndsWith(Width_Key))
            {
                // Set Width curve.
                _widthCurve = value;
                return true;
            }

            // Check animation key whether it's Height curve.
            if (key.EndsWith(Height_Key))
            {
                // Set Height curve.
                _heightCurve = value;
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
        protected override Rectangle GetSampleValue(float elapsedTime)
        {
            // Starts from the target's current rectangle, so fields without a curve keep their
            // value. Each int cast truncates toward zero, so a width of 99.6 becomes 99, and no
            // clamping is applied.
            Rectangle sampleValue = GetOriginalValue();

            // Evaluate X value.
            if (_xCurve != null)
                sampleValue.X = (int)_xCurve.Evaluate(elapsedTime);

            // Evaluate Y value.
            if (_yCurve != null)
                sampleValue.Y = (int)_yCurve.Evaluate(elapsedTime);

            // Evaluate Width value.
            if (_widthCurve != null)
                sampleValue.Width = (int)_widthCurve.Evaluate(elapsedTime);

            // Evaluate Height value.
            if (_heightCurve != null)
                sampleValue.Height = (int)_heightCurve.Evaluate(elapsedTime);

            return sampleValue;
        }
    }
}
