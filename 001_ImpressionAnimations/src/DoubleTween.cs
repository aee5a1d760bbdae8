/*
 * Eases a double from a start value to an end value. The difference and the end value are computed
 * in double, but each in-between sample is eased in float.
 */
using System;

namespace Impression.Animations
{
    public class DoubleTween : Tween<double>
    {
        public DoubleTween( double from , double to , float duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        public DoubleTween( double from , double to , TimeSpan duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        protected override double UpdatePosition( float elapsedTime , double from , double transition ,
                                                float duration )
        {
            // Ease.Invoke works on float, so from and transition are narrowed to float and the
            // eased result is widened back to double; digits finer than float precision are
            // rounded away.
            return Ease.Invoke( elapsedTime , ( float )from , ( float )transition , duration );
        }

        protected override double UpdateEndPosition( double from , double transition )
        {
            return from + transition;
        }

        protected override double UpdateTransition( double to , double from )
        {
            return to - from;
        }
    }
}
