/*
 * Eases a short between two values, easing in float and casting each sample back to short.
 */
using System;

namespace Impression.Animations
{
    public class ShortTween : Tween<short>
    {
        public ShortTween( short from , short to , float duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        public ShortTween( short from , short to , TimeSpan duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        protected override short UpdatePosition( float elapsedTime , short from , short transition , float duration )
        {
            return ( short )Ease.Invoke( elapsedTime , from , transition , duration );
        }

        protected override short UpdateEndPosition( short from , short transition )
        {
            // short arithmetic yields an int, so the sum is cast back; in an unchecked context
            // 30000 + 10000 wraps to -25536.
            return ( short )( from + transition );
        }

        protected override short UpdateTransition( short to , short from )
        {
            // The difference is cast back the same way; for to 5 and from 20 it is -15.
            return ( short )( to - from );
        }
    }
}
