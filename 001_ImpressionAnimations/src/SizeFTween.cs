/*
 * Eases a SizeF's Width and Height together from a start size by a shared elapsed time.
 * UpdateTransition stores the size difference and UpdateEndPosition adds it back to give the end
 * size.
 */
using System;
using Impression.Drawing;

namespace Impression.Animations
{
    public class SizeFTween : Tween<SizeF>
    {
        public SizeFTween( SizeF from , SizeF to , float duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        public SizeFTween( SizeF from , SizeF to , TimeSpan duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        protected override SizeF UpdatePosition( float elapsedTime , SizeF from , SizeF transition , float duration )
        {
            // Each dimension eases by its own change on the same clock, so both finish together.
            return new SizeF(
                Ease.Invoke( elapsedTime , from.Width , transition.Width , duration ) ,
                Ease.Invoke( elapsedTime , from.Height , transition.Height , duration ) );
        }

        protected override SizeF UpdateEndPosition( SizeF from , SizeF transition )
        {
            return from + transition;
        }

        protected override SizeF UpdateTransition( SizeF to , SizeF from )
        {
            // For to (100, 40) and from (60, 40) the transition is (40, 0), so only the width
            // changes.
            return to - from;
        }
    }
}
