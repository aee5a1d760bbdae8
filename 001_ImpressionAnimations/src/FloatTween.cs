/*
 * Eases a float from a start value to an end value. UpdateTransition stores the signed difference,
 * UpdatePosition passes start and difference to Ease.Invoke for each elapsed time, and
 * UpdateEndPosition adds the difference back to the start.
 */
using System;

namespace Impression.Animations
{
    public class FloatTween : Tween<float>
    {
        public FloatTween( float from , float to , float duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        public FloatTween( float from , float to , TimeSpan duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        protected override float UpdatePosition( float elapsedTime , float from , float transition , float duration )
        {
            return Ease.Invoke( elapsedTime , from , transition , duration );
        }

        protected override float UpdateEndPosition( float from , float transition )
        {
            return from + transition;
        }

        protected override float UpdateTransition( float to , float from )
        {
            // For from 10 and to 4 the transition is -6, so the ease runs downward.
            return to - from;
        }
    }
}
