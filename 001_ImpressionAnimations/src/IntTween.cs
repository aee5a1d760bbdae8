/*
 * Eases an int between two values, easing in float and truncating each in-between sample back to
 * an int.
 */
using System;

namespace Impression.Animations
{
    public class IntTween : Tween<int>
    {
        public IntTween( int from , int to , float duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        public IntTween( int from , int to , TimeSpan duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        protected override int UpdatePosition( float elapsedTime , int from , int transition , float duration )
        {
            // The cast truncates toward zero, so an eased 2.7 becomes 2 and -2.7 becomes -2; the
            // exact end value comes from UpdateEndPosition as from plus transition.
            return ( int )Ease.Invoke( elapsedTime , from , transition , duration );
        }

        protected override int UpdateEndPosition( int from , int transition )
        {
            return from + transition;
        }

        protected override int UpdateTransition( int to , int from )
        {
            return to - from;
        }
    }
}
