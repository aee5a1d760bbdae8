/*
 * Eases an integer Rectangle's X, Y, Width and Height together, computing each in float and
 * truncating it back to an int. The change and end rectangle are built field by field.
 */
using System;
using Impression.Drawing;

namespace Impression.Animations
{
    public class RectangleTween : Tween<Rectangle>
    {
        public RectangleTween( Rectangle from , Rectangle to , float duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        public RectangleTween( Rectangle from , Rectangle to , TimeSpan duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        protected override Rectangle UpdatePosition( float elapsedTime , Rectangle from , Rectangle transition ,
                                                   float duration )
        {
            // Each field is truncated toward zero on its own, so an eased X of 3.6 and Width of
            // 9.8 give 3 and 9; in-between edges can land a unit short of the eased value.
            return new Rectangle(
                ( int )Ease.Invoke( elapsedTime , from.X , transition.X , duration ) ,
                ( int )Ease.Invoke( elapsedTime , from.Y , transition.Y , duration ) ,
                ( int )Ease.Invoke( elapsedTime , from.Width , transition.Width , duration ) ,
                ( int )Ease.Invoke( elapsedTime , from.Height , transition.Height , duration ) );
        }

        protected override Rectangle UpdateEndPosition( Rectangle from , Rectangle transition )
        {
            // Adds each field's change to the start, so the final frame is exactly the end
            // rectangle with no truncation.
            from.X += transition.X;
            from.Y += transition.Y;
            from.Width += transition.Width;
            from.Height += transition.Height;
            return from;
        }

        protected override Rectangle UpdateTransition( Rectangle to , Rectangle from )
        {
            // Field-by-field difference; for to (0, 0, 200, 100) and from (50, 50, 100, 100) the
            // transition is (-50, -50, 100, 0).
            to.X -= from.X;
            to.Y -= from.Y;
            to.Width -= from.Width;
            to.Height -= from.Height;
            return to;
        }
    }
}
