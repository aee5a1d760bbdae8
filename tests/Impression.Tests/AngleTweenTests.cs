/*
 * Checks how the angle tweens choose a direction. With the default short rotation, a turn of more
 * than 180 degrees is folded the other way, and a target above 360 is wrapped first. The long
 * rotation keeps the raw difference and the target as given. Linear easing over one second makes
 * each position easy to trace, and the 2D and 3D tweens apply the same rule to each axis on its
 * own.
 */
using Impression.Animations;
using Xunit;

namespace Impression.Tests
{
    public class AngleTweenTests
    {
        [Fact]
        public void AngleTweenTurnsShortWayThenLongWayAfterSetRotateAndReset()
        {
            // From 350 to 10 is -340 raw; short folds it to +20, so the tween heads for 370 and
            // passes 360 at the halfway point.
            var tween = new AngleTween(350f, 10f, 1f, EaseType.Linear);
            tween.Update(0.5f, 0.5f);
            Assert.Equal(360f, tween.Position);
            tween.Update(0.5f, 1f);
            Assert.Equal(370f, tween.Position);

            tween.SetRotate(RotateType.Long);
            Assert.Equal(370f, tween.To);
            // Reset(10) sets the target back to 10 and starts again from 350; with long rotation
            // the -340 turn is kept, so halfway is 180.
            tween.Reset(10f);
            Assert.Equal(350f, tween.Position);
            tween.Update(0.5f, 1.5f);
            Assert.Equal(180f, tween.Position);
            tween.Update(0.5f, 2f);
            Assert.Equal(10f, tween.Position);
        }

        [Theory]
        [InlineData(10f, 100f, 100f)] // no fold
        [InlineData(10f, 300f, -60f)] // +290 folds to -70
        [InlineData(0f, 180f, 180f)] // exactly 180 keeps its sign
        [InlineData(10f, 725f, 5f)] // a target above 360 wraps first
        public void ShortRotateFoldsTurnsOverHalfACircle(float from, float to, float end)
        {
            var tween = new AngleTween(from, to, 1f, EaseType.Linear);
            tween.Update(1f, 1f);

            Assert.Equal(end, tween.Position);
        }

        [Fact]
        public void Angle2TweenFoldsEachAxis()
        {
            var tween = new Angle2Tween(new Vector2(350, 10), new Vector2(10, 300), 1f, EaseType.Linear);
            tween.Update(0.5f, 0.5f);
            Assert.Equal(new Vector2(360, -25), tween.Position);
            tween.Update(0.5f, 1f);
            Assert.Equal(new Vector2(370, -60), tween.Position);

            tween.SetRotate(RotateType.Long);
            tween.Reset(new Vector2(10, 300));
            tween.Update(1f, 2f);
            Assert.Equal(new Vector2(10, 300), tween.Position);
        }

        [Fact]
        public void Angle3TweenFoldsEachAxis()
        {
            var from = new Vector3(350, 10, 10);
            var to = new Vector3(10, 300, 725);
            var tween = new Angle3Tween(from, to, 1f, EaseType.Linear);
            tween.Update(0.5f, 0.5f);
            Assert.Equal(new Vector3(360, -25, 7.5f), tween.Position);
            tween.Update(0.5f, 1f);
            Assert.Equal(new Vector3(370, -60, 5), tween.Position);

            tween.SetRotate(RotateType.Long);
            tween.Reset(to);
            // With long rotation the Z target of 725 is neither wrapped nor folded, so the tween
            // ends exactly on the given vector.
            tween.Update(1f, 2f);
            Assert.Equal(to, tween.Position);
        }
    }
}
