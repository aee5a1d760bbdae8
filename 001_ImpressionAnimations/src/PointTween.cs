/*
 * Moves a Point from a start to an end position by easing X and Y separately in float, truncating
 * each eased coordinate back to an int.
 */
using System;
using Impression.Drawing;

namespace Impression.Animations
{
    public class PointTween : Tween<Point>
    {
        public PointTween( Point from , Point to , float duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        public PointTween( Point from , Point to , TimeSpan duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        protected override Point UpdatePosition( float elapsedTime , Point from , Point transition ,
                                               float duration )
        {
            // Both axes share elapsedTime and duration, so they reach their ends together; each
            // (int) cast truncates toward zero, so an eased X of 12.9 becomes 12.
            return new Point( ( int )Ease.Invoke( elapsedTime , from.X , transition.X , duration ) ,
                              ( int )Ease.Invoke( elapsedTime , from.Y , transition.Y , duration ) );
        }

        protected override Point UpdateEndPosition( Point from , Point transition )
        {
            return from + transition;
        }

        protected override Point UpdateTransition( Point to , Point from )
        {
            // For to (10, 4) and from (3, 8) the transition is (7, -4), which UpdateEndPosition
            // adds back to reach (10, 4).
            return to - from;
        }
    }
}
