using Impression.Animations;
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
            tween.Completed = () => completed++;

            tween.Update(1f, 1f);
            Assert.Equal(5f, tween.Position, 3);
            tween.Update(1.5f, 2.5f);
            Assert.Equal(10f, tween.Position);
            Assert.True(tween.Finished);
            tween.Update(1f, 3.5f);
            Assert.Equal(1, completed);
        }
    }
}
