using System;

namespace Impression.Animations
{
    /// <summary>
    /// A sampler to change value of target for a given elapsed time.
    /// </summary>
    public class RectangleFSampler : Sampler<RectangleF>
    {
        /// <summary>
        /// Suffixes are tested in the order X, Y, Width, Height. None is a suffix of another, so
        /// each key sets at most one curve.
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
        public RectangleFSampler(Func<RectangleF> getter, Action<RectangleF> setter)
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
            // Null, empty and unmatched keys return false. A repeated suffix replaces the earlier
            // curve.
            return false;
        }

        /// <summary>
        /// Evaluates sample value for a given elapsed time.
        /// </summary>
        /// <param name="elapsedTime">Elapsed time in seconds.</param>
        /// <returns>Sample value.</returns>
        protected override RectangleF GetSampleValue(float elapsedTime)
        {
            // Starts from the target's current rectangle, so fields without a curve are written
            // back unchanged. Values are stored as evaluated with no clamping, so a negative Width
            // or Height passes through.
            RectangleF sampleValue = GetOriginalValue();

            // Evaluate X value.
            if (_xCurve != null)
                sampleValue.X = _xCurve.Evaluate(elapsedTime);

            // Evaluate Y value.
            if (_yCurve != null)
                sampleValue.Y = _yCurve.Evaluate(elapsedTime);

            // Evaluate Width value.
            if (_widthCurve != null)
                sampleValue.Width = _widthCurve.Evaluate(elapsedTime);

            // Evaluate Height value.
            if (_heightCurve != null)
                sampleValue.Height = _heightCurve.Evaluate(elapsedTime);

            return sampleValue;
        }
    }
}
