using System;

namespace Impression.Animations
{
    /// <summary>
    /// Base sampler to evaluate change for a value by a key.
    /// </summary>
    public abstract class Sampler<T> : ISampler
    {
        /// <summary>
        /// The getter and setter bind this sampler to one property of the target, and both are
        /// required.
        /// </summary>
        private Func<T> _getter;
        private Action<T> _setter;

        /// <summary>
        /// Evaluates sample value for a given elapsed time.
        /// </summary>
        /// <param name="elapsedTime">Elapsed time in seconds.</param>
        /// <returns>Sample value.</returns>
        protected abstract T GetSampleValue(float elapsedTime);

        /// <summary>
        /// Sets animation curve for a key.
        /// </summary>
        /// <param name="key">Animation curve key.</param>
        /// <param name="value">Animation curve value.</param>
        /// <returns>True when sampler uses curve, otherwise false.</returns>
        public abstract bool SetCurve(string key, Curve value);

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="getter">Getter of target value.</param>
        /// <param name="setter">Setter of target value.</param>
        public Sampler(Func<T> getter, Action<T> setter)
        {
            if (getter == null)
                throw new ArgumentNullException("getter");
            _getter = getter;

            if (setter == null)
                throw new ArgumentNullException("setter");
            _setter = setter;
        }

        #region ISampler Members
        /// <summary>
        /// Samples value of an animation curve for a given elapsed time.
        /// </summary>
        /// <param name="elapsedTime">Elapsed time in seconds.</param>
        public void Sample(float elapsedTime)
        {
            var value = GetSampleValue(elapsedTime);
            // The setter runs on every sample, even when no curve is set. In that case it writes
            // back the value the getter returned.
            _setter(value);
        }
        #endregion ISampler Members

        /// <summary>
        /// Gets original value of target.
        /// </summary>
        /// <returns>Original value.</returns>
        protected T GetOriginalValue()
        {
            // Returns the target's value at this moment, not a value saved when the animation
            // started, so each sample builds on what is currently there.
            return _getter();
        }
    }
}
