/*
 * Eases a RectangleF's X, Y, Width and Height at the same time, each from its start value by its
 * own change. The change and the end rectangle are computed field by field instead of with
 * operators.
 */
using System;
using Impression.Drawing;

namespace Impression.Animations
{
    public class RectangleFTween : Tween<RectangleF>
    {
        public RectangleFTween( RectangleF from , RectangleF to , float duration , EaseType easeType )
            : base( from , to , duration , easeType )
        { }

        public RectangleFTween(RectangleF from , RectangleF to , TimeSpan duration , EaseType easeType)
            : base( from , to , duration , easeType )
        { }

        protected override RectangleF UpdatePosition(float elapsedTime , RectangleF from , RectangleF transition , float duration)
        {
            // Position and size ease independently on the same clock, so a rectangle can move and
            // resize at once.
            return new RectangleF(
                Ease.Invoke( elapsedTime , from.X , transition.X , duration ) ,
                Ease.Invoke( elapsedTime , from.Y , transition.Y , duration ) ,
                Ease.Invoke( elapsedTime , from.Width , transition.Width , duration ) ,
                Ease.Invoke( elapsedTime , from.Height , transition.Height , duration ) );
        }

        protected override RectangleF UpdateEndPosition(RectangleF from , RectangleF transition)
        {
            // Adds the change field by field, giving back the end rectangle stored by
            // UpdateTransition.
            from.X += transition.X;
            from.Y += transition.Y;
            from.Width += transition.Width;
            from.Height += transition.Height;
            return from;
        }

        protected override RectangleF UpdateTransition(RectangleF to , RectangleF from)
        {
            // Field-by-field difference; for to (10, 20, 100, 50) and from (4, 5, 80, 50) the
            // transition is (6, 15, 20, 0), so Height stays fixed.
            to.X -= from.X;
            to.Y -= from.Y;
            to.Width -= from.Width;
            to.Height -= from.Height;
            return to;
        }
    }
}
