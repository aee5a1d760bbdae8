/*
 * Checks the tween classes: eased values between a start and an end, looping, ping-pong, pause,
 * reverse and reset, and the Started, TargetCompleted, Completed and Updating callbacks. Each test
 * drives a tween by hand through Update, passing a step first and a time second, with no game
 * loop. Linear tweens with durations of 1 or 2 seconds keep the expected positions easy to work
 * out. The Theory compares each easing delegate with known values at a quarter and three quarters
 * of the duration.
 */
using Impression.Animations;
using Impression.Drawing;
using Xunit;

namespace Impression.Tests
{
    public class TweenTests
    {
        [Fact]
        public void FloatTweenLinearReachesHalfwayAndEnd()
        {
            var tween = new FloatTween(0f, 10f, 2f, EaseType.Linear);
            int completed = 0;
            float percentage = -1f;
            tween.Completed = () => completed++;
            // Updating receives the fraction of the duration reached, checked below as 0.5 and
            // then 1.
            tween.Updating = (t, position, p, time) => percentage = p;

            tween.Update(1f, 1f);
            Assert.Equal(5f, tween.Position, 3);
            Assert.Equal(0.5f, percentage);
            // This step overshoots the 2-second duration by 0.5, and the position stops at 10.
            tween.Update(1.5f, 2.5f);
            Assert.Equal(10f, tween.Position);
            Assert.Equal(1f, percentage);
            Assert.True(tween.Finished);
            // A further update after the end raises no second Completed.
            tween.Update(1f, 3.5f);
            Assert.Equal(1, completed);
        }

        // Each curve Tween picks runs from b to b + c through the standard quarter values.
        [Theory]
        [InlineData(EaseType.Linear, 0.25f, 0.75f)]
        [InlineData(EaseType.InBack, -0.0641f, 0.1826f)]
        [InlineData(EaseType.OutBack, 0.8174f, 1.0641f)]
        [InlineData(EaseType.InOutBack, -0.0997f, 1.0997f)]
        [InlineData(EaseType.InBounce, 0.0273f, 0.5273f)]
        [InlineData(EaseType.OutBounce, 0.4727f, 0.9727f)]
        [InlineData(EaseType.InOutBounce, 0.1172f, 0.8828f)]
        [InlineData(EaseType.InCircular, 0.0318f, 0.3386f)]
        [InlineData(EaseType.OutCircular, 0.6614f, 0.9682f)]
        [InlineData(EaseType.InOutCircular, 0.0670f, 0.9330f)]
        [InlineData(EaseType.InCubic, 0.0156f, 0.4219f)]
        [InlineData(EaseType.OutCubic, 0.5781f, 0.9844f)]
        [InlineData(EaseType.InOutCubic, 0.0625f, 0.9375f)]
        [InlineData(EaseType.InElastic, -0.0055f, 0.0884f)]
        [InlineData(EaseType.OutElastic, 0.9116f, 1.0055f)]
        [InlineData(EaseType.InOutElastic, 0.0120f, 0.9880f)]
        [InlineData(EaseType.InExponential, 0.0055f, 0.1768f)]
        [InlineData(EaseType.OutExponential, 0.8232f, 0.9945f)]
        [InlineData(EaseType.InOutExponential, 0.0156f, 0.9844f)]
        [InlineData(EaseType.InQuadratic, 0.0625f, 0.5625f)]
        [InlineData(EaseType.OutQuadratic, 0.4375f, 0.9375f)]
        [InlineData(EaseType.InOutQuadratic, 0.1250f, 0.8750f)]
        [InlineData(EaseType.InQuartic, 0.0039f, 0.3164f)]
        [InlineData(EaseType.OutQuartic, 0.6836f, 0.9961f)]
        [InlineData(EaseType.InOutQuartic, 0.0312f, 0.9688f)]
        [InlineData(EaseType.InQuintic, 0.0010f, 0.2373f)]
        [InlineData(EaseType.OutQuintic, 0.7627f, 0.9990f)]
        [InlineData(EaseType.InOutQuintic, 0.0156f, 0.9844f)]
        [InlineData(EaseType.InSinusoidal, 0.0761f, 0.6173f)]
        [InlineData(EaseType.OutSinusoidal, 0.3827f, 0.9239f)]
        [InlineData(EaseType.InOutSinusoidal, 0.1464f, 0.8536f)]
        public void EasingCurvesRunFromBToBPlusC(EaseType easeType, float atQuarter, float atThreeQuarters)
        {
            // Ease is the delegate the tween picked for its EaseType. It is called directly with
            // time, start b, change c and duration d.
            EaseUpdater ease = new FloatTween(0f, 1f, 1f, easeType).Ease;
            const float b = 10f, c = 100f, d = 2f;

            Assert.Equal(b, ease(0f, b, c, d), 0.001f);
            // t = 0.5 and 1.5 are a quarter and three quarters of d = 2. For InQuadratic that
            // gives 10 + 0.0625 * 100 = 16.25. Back and Elastic values go outside 0 to 1 in
            // between.
            Assert.Equal(b + atQuarter * c, ease(0.5f, b, c, d), 0.01f);
            Assert.Equal(b + atThreeQuarters * c, ease(1.5f, b, c, d), 0.01f);
            Assert.Equal(b + c, ease(d, b, c, d), 0.001f);
        }

        [Fact]
        public void EaseTypeNoneHoldsStartThenJumpsToEnd()
        {
            var tween = new FloatTween(0f, 10f, 2f, EaseType.None);

            // With no Ease, the position holds the start until the whole 2 seconds have passed.
            Assert.Null(tween.Ease);
            tween.Update(1.9f, 1.9f);
            Assert.Equal(0f, tween.Position);
            tween.Update(0.1f, 2f);
            Assert.Equal(10f, tween.Position);
        }

        [Fact]
        public void LoopRaisesTargetCompletedPerPassAndCompletedOnceThenReplays()
        {
            var tween = new FloatTween(0f, 10f, 1f, EaseType.Linear);
            tween.SetLoop(LoopType.Loop, 3);
            int started = 0, passes = 0, completed = 0;
            tween.Started = () => started++;
            tween.TargetCompleted = () => passes++;
            tween.Completed = () => completed++;

            tween.Start();
            // Each 1-second step ends one pass. After a pass that loops, the position is back at
            // the start.
            tween.Update(1f, 1f);
            Assert.Equal(0f, tween.Position);
            Assert.False(tween.Finished);
            tween.Update(1f, 2f);
            tween.Update(1f, 3f);
            Assert.Equal(10f, tween.Position);
            Assert.True(tween.Finished);
            // Three passes give two TargetCompleted calls, one for each pass that wraps round, and
            // one Completed at the end.
            Assert.Equal(new[] { 1, 2, 1 }, new[] { started, passes, completed });

            // The pass count went back to 0, so a restart plays three passes again.
            tween.Restart();
            for (int i = 0; i < 3; i++)
                tween.Update(1f, 4f + i);
            Assert.Equal(new[] { 2, 4, 2 }, new[] { started, passes, completed });
        }

        [Fact]
        public void LoopWithoutCountRepeatsUntilStopped()
        {
            var tween = new FloatTween(0f, 10f, 1f, EaseType.Linear);
            tween.SetLoop(LoopType.Loop);
            int passes = 0, completed = 0;
            tween.TargetCompleted = () => passes++;
            tween.Completed = () => completed++;

            // Five 1-second passes raise TargetCompleted each time, and the loop without a count
            // does not finish.
            for (int i = 0; i < 5; i++)
                tween.Update(1f, i);
            Assert.Equal(5, passes);
            Assert.False(tween.Finished);

            tween.Update(0.5f, 5.5f);
            // Stop ends the tween where it is, at 5, and Completed is not raised.
            tween.Stop();
            tween.Update(0.25f, 5.75f);
            Assert.True(tween.Finished);
            Assert.Equal(5f, tween.Position);
            Assert.Equal(0, completed);
        }

        [Fact]
        public void PingpongComesBack()
        {
            var tween = new FloatTween(0f, 10f, 1f, EaseType.Linear);
            tween.SetLoop(LoopType.Pingpong, 2);

            tween.Update(1f, 1f);
            Assert.Equal(10f, tween.Position);
            // The second pass runs back from 10 to 0, so a quarter of the way gives 7.5.
            tween.Update(0.25f, 1.25f);
            Assert.Equal(7.5f, tween.Position);
            tween.Update(0.75f, 2f);
            Assert.Equal(0f, tween.Position);
            Assert.True(tween.Finished);
        }

        [Fact]
        public void PauseHoldsUntilStart()
        {
            var tween = new FloatTween(0f, 10f, 2f, EaseType.Linear);
            tween.Update(0.5f, 0.5f);

            tween.Pause();
            // While paused, the update is ignored and the position stays at 2.5, a quarter of 10.
            tween.Update(1f, 1.5f);
            Assert.True(tween.Paused);
            Assert.Equal(2.5f, tween.Position);

            tween.Start();
            // Start resumes from 0.5 seconds in, so another 0.5 reaches halfway, 5.
            tween.Update(0.5f, 2f);
            Assert.Equal(5f, tween.Position);
        }

        [Fact]
        public void ReverseHeadsBackFromCurrentPositionOverFullDuration()
        {
            var tween = new FloatTween(0f, 10f, 2f, EaseType.Linear);
            tween.Update(1f, 1f);

            // After 1 second the tween is at 5. Reversing heads for 0 from there over the full 2
            // seconds, so each second covers 2.5.
            tween.Reverse();
            tween.Update(1f, 2f);
            Assert.Equal(2.5f, tween.Position);
            tween.Update(1f, 3f);
            Assert.Equal(0f, tween.Position);
            Assert.True(tween.Finished);
        }

        [Fact]
        public void ResetRewindsAndRetargets()
        {
            var tween = new FloatTween(0f, 10f, 2f, EaseType.Linear);
            tween.Update(2f, 2f);

            // Reset rewinds to the start and clears Finished, keeping both ends.
            tween.Reset();
            Assert.False(tween.Finished);
            Assert.Equal(0f, tween.Position);
            tween.Update(1f, 3f);
            Assert.Equal(5f, tween.Position);

            // Reset(20, 30) sets both ends and moves the position to 20.
            tween.Reset(20f, 30f);
            Assert.Equal(20f, tween.Position);
            tween.Update(1f, 4f);
            Assert.Equal(25f, tween.Position);
            tween.Update(1f, 5f);
            Assert.Equal(30f, tween.Position);

            // Reset(to) keeps the start, even once the tween has ended elsewhere.
            tween.Reset(50f);
            Assert.Equal(20f, tween.Position);
            tween.Update(2f, 7f);
            Assert.Equal(50f, tween.Position);
        }

        [Fact]
        public void ValueTweensPassHalfwayAndEndOnTarget()
        {
            // Each tween runs for 2 seconds, so 1 second in is the midpoint of every component.
            // The long tween checks a falling value.
            Run(new IntTween(0, 10, 2f, EaseType.Linear), 5, 10);
            Run(new LongTween(0L, -10L, 2f, EaseType.Linear), -5L, -10L);
            Run(new ShortTween(0, 10, 2f, EaseType.Linear), (short)5, (short)10);
            Run(new DoubleTween(0.0, 10.0, 2f, EaseType.Linear), 5.0, 10.0);
            Run(new Vector2Tween(new Vector2(0, 10), new Vector2(4, -10), 2f, EaseType.Linear),
                new Vector2(2, 0), new Vector2(4, -10));
            Run(new Vector3Tween(new Vector3(0, 10, 2), new Vector3(4, -10, 6), 2f, EaseType.Linear),
                new Vector3(2, 0, 4), new Vector3(4, -10, 6));
            Run(new Vector4Tween(new Vector4(0, 10, 2, 8), new Vector4(4, -10, 6, 0), 2f, EaseType.Linear),
                new Vector4(2, 0, 4, 4), new Vector4(4, -10, 6, 0));
            Run(new PointTween(new Point(0, 10), new Point(4, -10), 2f, EaseType.Linear),
                new Point(2, 0), new Point(4, -10));
            // Widths go from 20 to 30 and heights from 40 to 0, so halfway is 25 and 20.
            Run(new RectangleTween(new Rectangle(0, 10, 20, 40), new Rectangle(4, -10, 30, 0), 2f, EaseType.Linear),
                new Rectangle(2, 0, 25, 20), new Rectangle(4, -10, 30, 0));
            Run(new RectangleFTween(new RectangleF(0, 10, 20, 40), new RectangleF(4, -10, 30, 0), 2f, EaseType.Linear),
                new RectangleF(2, 0, 25, 20), new RectangleF(4, -10, 30, 0));
            Run(new SizeFTween(new SizeF(0, 10), new SizeF(4, -10), 2f, EaseType.Linear),
                new SizeF(2, 0), new SizeF(4, -10));
        }

        [Fact]
        public void Color2TweenPassesHalfwayAndEndsOnTarget()
        {
            var from = new Color2(Rgba(0, 0, 0, 0), Rgba(200, 100, 50, 255));
            var to = new Color2(Rgba(100, 200, 50, 254), Rgba(100, 100, 250, 0));
            var tween = new Color2Tween(from, to, 2f, EaseType.Linear);

            tween.Update(1f, 1f);
            // Halfway, alpha rising from 0 to 254 reads 127, and on B below, alpha falling from
            // 255 to 0 reads 128.
            Assert.Equal(Rgba(50, 100, 25, 127), tween.Position.A);
            // Falling channels ease down too.
            Assert.Equal(Rgba(150, 100, 150, 128), tween.Position.B);
            tween.Update(1f, 2f);
            Assert.Equal(to, tween.Position);
        }

        /// <summary>
        /// Steps a 2-second tween by 1 second twice, checking the midpoint, the end and Finished.
        /// </summary>
        static void Run<T>(Tween<T> tween, T halfway, T end)
        {
            tween.Update(1f, 1f);
            Assert.Equal(halfway, tween.Position);
            tween.Update(1f, 2f);
            Assert.Equal(end, tween.Position);
            Assert.True(tween.Finished);
        }

        /// <summary>
        /// Sets the four channel bytes directly.
        /// </summary>
        static Color Rgba(byte r, byte g, byte b, byte a)
        {
            return new Color { R = r, G = g, B = b, A = a };
        }
    }
}
