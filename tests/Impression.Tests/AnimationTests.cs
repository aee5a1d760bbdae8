/*
 * Runs the animation system end to end. An Animation uses a caller's builder to turn each clip's
 * named curves into samplers, and Update moves each playing state's time by its speed. Sample
 * writes curve values back into the target through getter and setter delegates. The walk clip
 * lasts 2 s with X running from 0 to 20, so X is ten times the clip time, which makes looping,
 * ping-pong, queuing and stopping easy to trace.
 */
using System;
using System.Collections.Generic;
using Impression.Animations;
using Impression.Drawing;
using Xunit;

namespace Impression.Tests
{
    public class AnimationTests
    {
        class Sprite
        {
            /// <summary>
            /// (-1, -1) lies outside every value the curves produce, so an unchanged position means
            /// nothing was sampled.
            /// </summary>
            public Vector2 Position = new Vector2(-1, -1);
        }

        // The library caller's builder: "Position.X" and "Position.Y" drive Sprite.Position.
        static List<ISampler> Build(object target, IDictionary<string, Curve> curves)
        {
            var sprite = (Sprite)target;
            // The sampler reads and writes the captured sprite, so sampling changes the test's own
            // object.
            var position = new Vector2Sampler(() => sprite.Position, v => sprite.Position = v);
            foreach (var pair in curves)
                if (pair.Key.StartsWith("Position."))
                    position.SetCurve(pair.Key, pair.Value);
            return new List<ISampler> { position };
        }

        // X runs from..to over the clip; Y holds 50.
        static AnimationClip Clip(float seconds, LoopType loopType, float from, float to)
        {
            var x = new Curve();
            x.Add(0f, from);
            x.Add(seconds, to);
            var y = new Curve();
            y.Add(0f, 50f);
            var curves = new Dictionary<string, Curve> { { "Position.X", x }, { "Position.Y", y } };
            return new AnimationClip(TimeSpan.FromSeconds(seconds), loopType, curves);
        }

        static Animation Walk(Sprite sprite, LoopType clipLoop)
        {
            var animation = new Animation(sprite, Build);
            animation.AddClip(Clip(2f, clipLoop, 0f, 20f), "walk");
            return animation;
        }

        [Fact]
        public void PlayMovesPropertyAlongCurveThroughUpdateAndSample()
        {
            var sprite = new Sprite();
            var animation = Walk(sprite, LoopType.Loop);

            // An unknown clip name is refused with false rather than an exception.
            Assert.False(animation.Play("run"));
            Assert.True(animation.Play("walk"));
            animation.Update(1f);
            animation.Sample();

            Assert.True(animation.IsPlaying);
            // One second into a two-second clip puts X halfway, at 10, while Y comes from its flat
            // curve.
            Assert.Equal(new Vector2(10, 50), sprite.Position);
        }

        [Fact]
        public void OnceStopsAtEndReportsItAndPlayRewinds()
        {
            var sprite = new Sprite();
            var animation = Walk(sprite, LoopType.Once);
            animation.Play("walk");
            var state = animation["walk"];

            // At 1.5 s the state is still inside the clip; the step to 2.5 s passes the end and
            // reports it once, and later steps report nothing.
            Assert.False(state.Update(1.5f));
            Assert.True(state.Update(1f));
            Assert.False(state.Update(1f));
            Assert.False(animation.IsPlaying);
            // The finished state is disabled, so Animation.Sample skips it; re-enabling and
            // sampling it shows its time held at the end, X 20.
            animation.Sample();
            Assert.Equal(new Vector2(-1, -1), sprite.Position);
            state.Enabled = true;
            state.Sample();
            Assert.Equal(new Vector2(20, 50), sprite.Position);

            // Play on a finished state starts it over, so 0.5 s gives X 5.
            animation.Play("walk");
            animation.Update(0.5f);
            animation.Sample();
            Assert.Equal(new Vector2(5, 50), sprite.Position);
        }

        [Theory]
        [InlineData(1f, 2.5f, 5f)] // 2.5 wraps to 0.5
        [InlineData(-1f, 0.5f, 15f)] // -0.5 wraps to 1.5
        public void LoopWraps(float speed, float deltaTime, float x)
        {
            var sprite = new Sprite();
            var animation = Walk(sprite, LoopType.Loop);
            animation.Play("walk");
            animation["walk"].Speed = speed;

            // X is ten times the wrapped clip time, and the state keeps playing instead of ending.
            animation.Update(deltaTime);
            animation.Sample();

            Assert.True(animation.IsPlaying);
            Assert.Equal(x, sprite.Position.X, 0.001f);
        }

        [Fact]
        public void PingpongReflectsAndFlipsSpeed()
        {
            var sprite = new Sprite();
            var animation = Walk(sprite, LoopType.Pingpong);
            animation.Play("walk");
            var state = animation["walk"];

            // 2.5 s overshoots the end by 0.5, so the time reflects to 1.5 (X 15) and the speed
            // turns negative.
            animation.Update(2.5f);
            animation.Sample();
            Assert.Equal(-1f, state.Speed);
            Assert.Equal(15f, sprite.Position.X, 0.001f);

            // Going back 2 s from 1.5 reaches -0.5, which reflects off the start to 0.5 (X 5) and
            // turns the speed positive again.
            animation.Update(2f);
            animation.Sample();
            Assert.Equal(1f, state.Speed);
            Assert.Equal(5f, sprite.Position.X, 0.001f);
        }

        // Once leaves the sprite unsampled (X -1); Loop samples 0.5 s (X 5); Pingpong 1.5 s (X 15).
        [Theory]
        [InlineData(LoopType.Default, LoopType.Default, LoopType.Default, -1f)]
        [InlineData(LoopType.Loop, LoopType.Default, LoopType.Default, 5f)]
        [InlineData(LoopType.Once, LoopType.Loop, LoopType.Default, 5f)]
        [InlineData(LoopType.Once, LoopType.Loop, LoopType.Pingpong, 15f)]
        public void LoopTypeResolvesStateThenAnimationThenClip(LoopType clip, LoopType anim, LoopType state, float x)
        {
            // When the state, the animation and the clip are all Default, the 2.5 s step ends the
            // state as Once would, leaving X at -1.
            var sprite = new Sprite();
            var animation = Walk(sprite, clip);
            animation.LoopType = anim;
            animation["walk"].LoopType = state;
            animation.Play("walk");

            animation.Update(2.5f);
            animation.Sample();

            Assert.Equal(x, sprite.Position.X, 0.001f);
        }

        [Fact]
        public void PlayQueuedWaitsForPlayingStateThenIsRemoved()
        {
            var sprite = new Sprite();
            var animation = Walk(sprite, LoopType.Once);
            animation.AddClip(Clip(1f, LoopType.Once, 100f, 110f), "jump");
            Assert.Null(animation.PlayQueued("run"));

            animation.Play("walk");
            var queued = animation.PlayQueued("jump");
            // The queued state is a separate copy of jump, disabled while walk plays; the count of
            // three is walk, jump and the copy.
            Assert.False(queued.Enabled);
            Assert.Equal(3, animation.GetStateCount());

            animation.Update(1f);
            animation.Sample();
            Assert.Equal(10f, sprite.Position.X);

            // This step takes walk past its end and enables the copy, which starts from zero: the
            // next 0.5 s lands at 105, halfway through the 1 s clip.
            animation.Update(1.5f);
            Assert.True(queued.Enabled);
            animation.Update(0.5f);
            animation.Sample();
            Assert.Equal(105f, sprite.Position.X, 0.001f);

            // The copy ends at 1.1 s and is removed, leaving only the two states added with
            // AddClip.
            animation.Update(0.6f);
            Assert.False(animation.IsPlaying);
            Assert.Equal(2, animation.GetStateCount());

            // With nothing playing, a queued copy starts at once.
            Assert.True(animation.PlayQueued("jump").Enabled);
        }

        [Fact]
        public void StatesAfterARemovedQueuedCopyStillPlayByName()
        {
            var sprite = new Sprite();
            var animation = Walk(sprite, LoopType.Once);
            animation.Play("walk");
            animation.PlayQueued("walk");
            // jump is added after the queued copy, so removing the copy shifts what follows it;
            // Play by name must still find jump.
            animation.AddClip(Clip(1f, LoopType.Loop, 100f, 110f), "jump");

            animation.Update(2.5f);
            animation.Update(2.5f);
            Assert.Equal(2, animation.GetStateCount());

            Assert.True(animation.Play("jump"));
            animation.Update(0.5f);
            animation.Sample();
            Assert.Equal(105f, sprite.Position.X, 0.001f);
        }

        [Fact]
        public void StopHaltsAndPlayResumesAndResetRewinds()
        {
            var sprite = new Sprite();
            var animation = Walk(sprite, LoopType.Loop);
            animation.Play("walk");
            animation.Update(1f);

            // Stop halts every state without rewinding: the 0.5 s step is not counted, and Play
            // then continues from 1 s, so the next 0.5 s gives X 15.
            animation.Stop();
            animation.Update(0.5f);
            Assert.False(animation.IsStatePlaying("walk"));

            animation.Play("walk");
            animation.Update(0.5f);
            animation.Sample();
            Assert.Equal(15f, sprite.Position.X, 0.001f);

            animation.Stop("walk");
            Assert.False(animation.IsPlaying);
            // Reset rewinds walk to 0, so sampling straight after Play gives X 0.
            animation.Reset("walk");
            animation.Play("walk");
            animation.Sample();
            Assert.Equal(0f, sprite.Position.X);
        }

        [Fact]
        public void SamplersWriteEachKeyedPartAndKeepTheRest()
        {
            // Each scalar sampler takes one key, so its value becomes 1.5, and the integer types
            // come out as 1.
            Assert.Equal(1.5f, Sample((g, s) => new FloatSampler(g, s), 9f, ""));
            Assert.Equal(1.5, Sample((g, s) => new DoubleSampler(g, s), 9.0, ""));
            Assert.Equal(1, Sample((g, s) => new IntSampler(g, s), 9, ""));
            Assert.Equal(1L, Sample((g, s) => new LongSampler(g, s), 9L, ""));
            Assert.Equal((short)1, Sample((g, s) => new ShortSampler(g, s), (short)9, ""));
            // For composite types each listed part takes its key's value in order, and every
            // unlisted part keeps its 9; here X and Z of the Vector3 get 1.5 and 2.5.
            Assert.Equal(new Vector3(1.5f, 9, 2.5f),
                Sample((g, s) => new Vector3Sampler(g, s), new Vector3(9, 9, 9), "P.X", "P.Z"));
            Assert.Equal(new Vector4(1.5f, 2.5f, 9, 3.5f),
                Sample((g, s) => new Vector4Sampler(g, s), new Vector4(9, 9, 9, 9), "P.X", "P.Y", "P.W"));
            Assert.Equal(new Quaternion { X = 9, Y = 1.5f, Z = 2.5f, W = 3.5f },
                Sample((g, s) => new QuaternionSampler(g, s), new Quaternion { X = 9, Y = 9, Z = 9, W = 9 },
                    "P.Y", "P.Z", "P.W"));
            Assert.Equal(new Point(9, 1), Sample((g, s) => new PointSampler(g, s), new Point(9, 9), "P.Y"));
            Assert.Equal(new Rectangle(1, 9, 2, 3),
                Sample((g, s) => new RectangleSampler(g, s), new Rectangle(9, 9, 9, 9), "P.X", "P.Width", "P.Height"));
            Assert.Equal(new RectangleF(1.5f, 2.5f, 9, 3.5f),
                Sample((g, s) => new RectangleFSampler(g, s), new RectangleF(9, 9, 9, 9), "P.X", "P.Y", "P.Height"));
            Assert.Equal(new SizeF(9, 1.5f), Sample((g, s) => new SizeFSampler(g, s), new SizeF(9, 9), "P.Height"));
            Assert.Equal(new Color { R = 1, G = 2, B = 9, A = 3 },
                Sample((g, s) => new ColorSampler(g, s), new Color { R = 9, G = 9, B = 9, A = 9 }, "P.R", "P.G", "P.A"));
        }

        // Key i gets a flat curve of i + 1.5; an unknown key is refused.
        static T Sample<T>(Func<Func<T>, Action<T>, ISampler> make, T start, params string[] keys)
        {
            T value = start;
            // The getter and setter close over the local value, so what the sampler writes is what
            // the helper returns.
            var sampler = make(() => value, v => value = v);
            Assert.False(sampler.SetCurve("P.Q", new Curve()));
            for (int i = 0; i < keys.Length; i++)
            {
                var curve = new Curve();
                curve.Add(0f, i + 1.5f);
                Assert.True(sampler.SetCurve(keys[i], curve));
            }
            // Sampling at 1 s, after each curve's only key, still gives that key's value, as the
            // flat Y curve of the walk clip does.
            sampler.Sample(1f);
            return value;
        }
    }
}
