/*
 * Samples a short value from one curve stored under a null or empty key, casting the curve's
 * result to short. Other keys are rejected.
 */
using System;

namespace Impression.Animations
{
    public class ShortSampler : Sampler<short>
    {
        private Curve _curve;
        
        public ShortSampler(Func<short> getter, Action<short> setter) 
            : base(getter, setter)
        {
        }
        
        public override bool SetCurve(string key, Curve value)
        {
            if(string.IsNullOrEmpty(key))
            {
                _curve = value;
                return true;
            }
            return false;
        }
        
        protected override short GetSampleValue(float elapsedTime)
        {
            if(_curve != null)
                return (short) _curve.Evaluate(elapsedTime);
            // Before any curve is set, or after SetCurve stores null, sampling returns
            // GetOriginalValue instead.
            return GetOriginalValue();
        }
    }
}
