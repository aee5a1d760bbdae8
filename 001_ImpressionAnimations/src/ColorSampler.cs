using System;

namespace Impression.Animations
{
    /// <summary>
    /// A sampler to change value of target for a given elapsed time.
    /// </summary>
    public class ColorSampler : Sampler<Color>
    {
        /// <summary>
        /// Keys are matched by suffix, so any name ending in ".R" sets the red curve. Setting the
        /// same channel twice keeps the later curve.
        /// </summary>
        private static readonly string R_Key = ".R";
        private static readonly string G_Key = ".G";
        private static readonly string B_Key = ".B";
        private static readonly string A_Key = ".A";

        private Curve _rCurve;
        private Curve _gCurve;
        private Curve _bCurve;
        private Curve _aCurve;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="getter">Getter of target value.</param>
        /// <param name="setter">Setter of target value.</param>
        public ColorSampler(Func<Color> getter, Action<Color> setter)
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

            // Check animation key whether it's R curve.
            if (key.EndsWith(R_Key))
            {
                // Set R curve.
                _rCurve = value;
                return true;
            }

            // Check animation key whether it's G curve.
            if (key.EndsWith(G_Key))
            {
                // Set G curve.
                _gCurve = value;
                return true;
            }

            // Check animation key whether it's B curve.
            if (key.EndsWith(B_Key))
            {
                // Set B curve.
                _bCurve = value;
                return true;
            }

            // Check animation key whether it's A curve.
            if (key.EndsWith(A_Key))
            {
                // Set A curve.
                _aCurve = value;
                return true;
            }
            // Null or empty keys, and keys with none of the four suffixes, return false.
            return false;
        }

        /// <summary>
        /// Evaluates sample value for a given elapsed time.
        /// </summary>
        /// <param name="elapsedTime">Elapsed time in seconds.</param>
        /// <returns>Sample value.</returns>
        protected override Color GetSampleValue(float elapsedTime)
        {
            // Starts from the target's current value, so channels with no curve are written back
            // unchanged. The byte casts drop the fraction, so 127.9 becomes 127, and nothing here
            // clamps to 0..255.
            var sampleValue = GetOriginalValue();

            // Evaluate R value.
            if (_rCurve != null)
                sampleValue.R = (byte)_rCurve.Evaluate(elapsedTime);

            // Evaluate G value.
            if (_gCurve != null)
                sampleValue.G = (byte)_gCurve.Evaluate(elapsedTime);

            // Evaluate B value.
            if (_bCurve != null)
                sampleValue.B = (byte)_bCurve.Evaluate(elapsedTime);

            // Evaluate A value.
            if (_aCurve != null)
                sampleValue.A = (byte)_aCurve.Evaluate(elapsedTime);

            return sampleValue;
        }
    }
}
