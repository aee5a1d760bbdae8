/*
 * Eases a long between two values, easing in float and truncating each in-between sample back to a
 * long.
 */
using System;

namespace Impression.Animations
{
    public class LongTween : Tween<long>
    {
        public LongTween( long from , long to , float duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        public LongTween( long from , long to , TimeSpan duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        protected override long UpdatePosition( float elapsedTime , long from , long transition , float duration )
        {
            // from and transition convert to float for Ease.Invoke, so longs beyond float's 24-bit
            // mantissa are rounded before easing; the result is then truncated toward zero.
            return ( long )Ease.Invoke( elapsedTime , from , transition , duration );
        }

        protected override long UpdateEndPosition( long from , long transition )
        {
            return from + transition;
        }

        protected override long UpdateTransition( long to , long from )
        {
            return to - from;
        }
    }
}
