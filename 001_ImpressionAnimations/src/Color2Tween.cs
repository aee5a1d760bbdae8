/*
 * Animates a Color2, a pair of Color values, by easing its eight channels from the start colour
 * toward the end colour. The base Tween receives the endpoints; UpdateTransition stores the change
 * as a Color2 difference and UpdateEndPosition adds it back. UpdatePosition first rebuilds the end
 * colour from start and change, then eases every channel between the start and end bytes.
 */
using System;
using Impression.Drawing;

namespace Impression.Animations
{
    public sealed class Color2Tween : Tween<Color2>
    {
        public Color2Tween(Color2 from , Color2 to , float duration , EaseType easeType)
            : base( from , to , duration , easeType )
        {
        }

        public Color2Tween(Color2 from , Color2 to , TimeSpan duration , EaseType easeType)
            : base( from , to , duration , easeType )
        {
        }

        /// <summary>
        /// All eight channels share elapsedTime and duration, so both colours start and finish
        /// together. Each channel eases by its signed change to the end colour, since the
        /// transition's bytes wrap.
        /// </summary>
        protected override Color2 UpdatePosition(float elapsedTime , Color2 from , Color2 transition , float duration)
        {
            // The end colour is rebuilt here so each channel's change is taken as an int
            // difference of two bytes, which can be negative.
            Color2 end = UpdateEndPosition( from , transition );
            // Channels are scaled from 0–255 to 0–1 before easing; for example, start R 51 and end
            // R 255 give from 0.2 and change 0.8, so an ease halfway through yields 0.6.
            return new Color2(
                new Color( Ease.Invoke( elapsedTime , from.A.R / 255f , ( end.A.R - from.A.R ) / 255f , duration ) ,
                           Ease.Invoke( elapsedTime , from.A.G / 255f , ( end.A.G - from.A.G ) / 255f , duration ) ,
                           Ease.Invoke( elapsedTime , from.A.B / 255f , ( end.A.B - from.A.B ) / 255f , duration ) ,
                           Ease.Invoke( elapsedTime , from.A.A / 255f , ( end.A.A - from.A.A ) / 255f , duration ) ) ,
                new Color( Ease.Invoke( elapsedTime , from.B.R / 255f , ( end.B.R - from.B.R ) / 255f , duration ) ,
                           Ease.Invoke( elapsedTime , from.B.G / 255f , ( end.B.G - from.B.G ) / 255f , duration ) ,
                           Ease.Invoke( elapsedTime , from.B.B / 255f , ( end.B.B - from.B.B ) / 255f , duration ) ,
                           Ease.Invoke( elapsedTime , from.B.A / 255f , ( end.B.A - from.B.A ) / 255f , duration ) ) );
        }

        protected override Color2 UpdateEndPosition(Color2 from , Color2 transition)
        {
            return from + transition;
        }

        /// <summary>
        /// Paired with UpdateEndPosition, which adds this difference back onto from.
        /// </summary>
        protected override Color2 UpdateTransition(Color2 to , Color2 from)
        {
            return to - from;
        }
    }
}
