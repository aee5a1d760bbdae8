/*
 * Tests the audio layer. Sound effects are built either from generated WAV bytes or from content
 * assets, then played as fire-and-forget sounds or as created instances, and their settings are
 * read back from OpenAL. FireAndForget and SourceOf use reflection to reach private state that the
 * public API hides, so the tests can see when the dispatcher's update releases instances and
 * sources. All tests share one OpenAL device and the static MasterVolume, so the test that changes
 * MasterVolume restores it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Impression.Audio;
using Impression.Content;
using Impression.Data;
using OpenTK.Audio.OpenAL;
using Xunit;

namespace Impression.Tests
{
    // OpenAL runs on the device the tests share (ALSOFT_DRIVERS=null); no test destroys it.
    public class AudioTests
    {
        // A 440 Hz tone of 16-bit samples, as a WAV file.
        static byte[] ToneWav(int sampleRate, int channels, int frames)
        {
            // Two bytes per sample for each channel of each frame; for example, 2205 stereo frames
            // take 8820 bytes.
            var samples = new byte[frames * channels * 2];
            for (int i = 0; i < frames * channels; i++)
            {
                // i / channels is the frame index, so both channels of a frame get the same
                // sample. An amplitude of 8000 keeps the value well inside the short range.
                var value = (short)(8000 * Math.Sin(2 * Math.PI * 440 * (i / channels) / sampleRate));
                // Low byte first, then high byte: the little-endian order of 16-bit PCM in a WAV
                // file.
                samples[2 * i] = (byte)value;
                samples[2 * i + 1] = (byte)(value >> 8);
            }
            return AudioExtensions.WavEncoder(samples, sampleRate, channels);
        }

        /// <summary>
        /// Mono at 22050 Hz, so 22050 frames last one second and 2205 frames last 100 ms.
        /// </summary>
        static SoundEffect Tone(int frames)
        {
            return SoundEffect.FromStream(new MemoryStream(ToneWav(22050, 1, frames)));
        }

        // SoundEffect keeps its fire-and-forget instances private; only this reaches them.
        static List<SoundEffectInstance> FireAndForget()
        {
            // The field name must match the private field exactly; if it does not, GetField
            // returns null and the GetValue call throws.
            return (List<SoundEffectInstance>)typeof(SoundEffect)
                .GetField("_fireAndForgetInstances", BindingFlags.NonPublic | BindingFlags.Static)
                .GetValue(null);
        }

        /// <summary>
        /// Reads the OpenAL source handle the instance holds; the tests read 0 as no source held.
        /// </summary>
        static int SourceOf(SoundEffectInstance instance)
        {
            return (int)typeof(SoundEffectInstance)
                .GetField("_source", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(instance);
        }

        [Fact]
        public void WavPlaysAndItsInstanceIsDisposedOnceItEnds()
        {
            // 2205 frames at 11025 Hz last 2205 / 11025 = 0.2 s, which gives the 200 ms duration
            // asserted below.
            var effect = SoundEffect.FromStream(new MemoryStream(ToneWav(11025, 2, 2205)));
            Assert.Equal(11025f, effect.Rate);
            Assert.Equal(ALFormat.Stereo16, effect.Format);
            Assert.Equal(TimeSpan.FromMilliseconds(200), effect.Duration);

            // Play on the effect itself creates one fire-and-forget instance, which then appears
            // in the private list.
            Assert.True(effect.Play());
            var instance = Assert.Single(FireAndForget());
            Assert.Equal(SoundState.Playing, instance.State);

            // Polls for up to five seconds for the 200 ms tone to finish, so a stuck source fails
            // the test instead of hanging it.
            var deadline = DateTime.UtcNow.AddSeconds(5);
            while (instance.State == SoundState.Playing && DateTime.UtcNow < deadline)
            {
                Thread.Sleep(10);
            }
            Assert.Equal(SoundState.Stopped, instance.State);
            // A stopped instance stays in the list until FrameworkDispatcher.Update removes it.
            Assert.Single(FireAndForget());
            FrameworkDispatcher.Update();
            Assert.Empty(FireAndForget());

            effect.Dispose();
            // Once the effect is disposed, Play returns false instead of making a new instance.
            Assert.False(effect.Play());
        }

        [Fact]
        public void InstancePlaysAndStops()
        {
            using (var effect = Tone(22050))
            {
                var instance = effect.CreateInstance();
                instance.Play();
                Assert.Equal(SoundState.Playing, instance.State);
                instance.Stop();
                Assert.Equal(SoundState.Stopped, instance.State);
                instance.Dispose();
            }

            // An effect made from a slice of a larger array plays that slice.
            byte[] samples = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
            // Offset 4 and count 6 take bytes 5 to 10 of the array; only the first Size bytes of
            // Data are compared.
            using (var slice = new SoundEffect(samples, 4, 6, 22050, AudioChannels.Mono, 0, 0))
            {
                Assert.Equal(new byte[] { 5, 6, 7, 8, 9, 10 }, slice.Data.Take(slice.Size));
            }
        }

        [Fact]
        public void StoppedInstancePlaysAgainAfterUpdateFreesItsSource()
        {
            using (var effect = Tone(22050))
            {
                var instance = effect.CreateInstance();
                instance.Play();
                instance.Stop();
                // Update after Stop releases the source, so the handle reads 0. The Play call that
                // follows has to get a new source.
                FrameworkDispatcher.Update();
                Assert.Equal(0, SourceOf(instance));

                instance.Play();
                Assert.Equal(SoundState.Playing, instance.State);
                instance.Dispose();
            }
        }

        [Fact]
        public void PlayGivesTheSourceVolumeTimesMasterVolumePitchAndPan()
        {
            using (var effect = Tone(22050))
            {
                var instance = effect.CreateInstance();
                // MasterVolume is static and shared with every other test, so the finally block
                // below puts it back to 1.
                SoundEffect.MasterVolume = 0.5f;
                try
                {
                    instance.Volume = 0.5f;
                    instance.Pitch = -1f;
                    instance.Pan = 1f;
                    instance.Play();
                }
                finally
                {
                    SoundEffect.MasterVolume = 1f;
                }

                // Read before Dispose, while the instance still holds its source.
                float gain, pitch, x, y, z;
                AL.GetSource(SourceOf(instance), ALSourcef.Gain, out gain);
                AL.GetSource(SourceOf(instance), ALSourcef.Pitch, out pitch);
                AL.GetSource(SourceOf(instance), ALSource3f.Position, out x, out y, out z);
                instance.Dispose();

                // Gain is the instance volume times the master volume: 0.5 × 0.5 = 0.25. A pitch
                // of -1 becomes an OpenAL pitch of 0.5, one octave down. A pan of 1 puts the
                // source at x = 1 with z = 0.
                Assert.Equal(0.25f, gain, 3);
                Assert.Equal(0.5f, pitch, 3);
                Assert.Equal(1f, x, 3);
                Assert.Equal(0f, z, 3);
            }
        }

        [Fact]
        public void Apply3DPansTowardsTheEmitterAndLowersTheVolumeWithDistance()
        {
            using (var effect = Tone(2205))
            {
                var instance = effect.CreateInstance();
                // The emitter stands 4 units along x from a default listener, so the sound pans
                // fully right and the test expects a volume of 0.25.
                var emitter = new AudioEmitter { Position = new Vector3(4, 0, 0) };
                instance.Apply3D(new AudioListener(), emitter);

                Assert.Equal(1f, instance.Pan, 3);
                Assert.Equal(0.25f, instance.Volume, 3);

                // An emitter where the listener stands is heard straight ahead at full volume.
                instance.Apply3D(new AudioListener(), new AudioEmitter());
                Assert.Equal(0f, instance.Pan);
                Assert.Equal(0f, instance.Pitch);
                Assert.Equal(1f, instance.Volume);
            }
        }

        [Fact]
        public void PlayWithPitchOutsideOneOctaveFailsAndLogs()
        {
            var error = new StringWriter();
            var standardError = Console.Error;
            Console.SetError(error);
            try
            {
                using (var effect = Tone(2205))
                {
                    // Arguments are volume 1, pitch 2 and pan 0. A pitch of 2 is beyond the
                    // one-octave range, so Play returns false and writes a message to the
                    // redirected Console.Error.
                    Assert.False(effect.Play(1f, 2f, 0f));
                }
            }
            finally
            {
                Console.SetError(standardError);
            }

            Assert.Contains("Failed to play sound effect", error.ToString());
        }

        [Fact]
        public void SoundEffectAssetLoadsByNameAndItsDataRoundTrips()
        {
            var game = new Game();
            game.Content.RootDirectory = ContentTests.WriteAsset("beep", typeof(SoundEffect), w =>
            {
                // Asset layout: a short channel count, an int sample rate, an int byte count, then
                // the bytes. 8820 bytes / (2 channels × 2 bytes) = 2205 frames, and 2205 / 22050
                // Hz = 100 ms.
                w.Write((short)2);
                w.Write(22050);
                w.Write(8820);
                w.Write(new byte[8820]);
            });
            var effect = game.Content.Load<SoundEffect>("beep");
            Assert.Equal("beep", effect.Name);
            Assert.Equal(ALFormat.Stereo16, effect.Format);
            Assert.Equal(TimeSpan.FromMilliseconds(100), effect.Duration);

            var element = new XElement("sound");
            // A loaded effect serializes to its asset name. Deserializing that name returns the
            // same instance that the content manager has cached.
            new Serializer().Serialize(element, effect);
            Assert.Equal("beep", element.Value);
            Assert.Same(effect, new Deserializer(game).Deserialize<SoundEffect>(element));

            var unnamed = new XElement("sound");
            // An effect built in code has no name, so it serializes to an empty string, which
            // deserializes to null.
            new Serializer().Serialize(unnamed, new SoundEffect(new byte[4], 22050, AudioChannels.Mono));
            Assert.Equal("", unnamed.Value);
            Assert.Null(new Deserializer(game).Deserialize<SoundEffect>(unnamed));

            // Deserializing a name needs the game's ContentManager service; once the service is
            // removed, it throws InvalidOperationException.
            game.Services.RemoveService(typeof(ContentManager));
            Assert.Throws<InvalidOperationException>(() => new Deserializer(game).Deserialize<SoundEffect>(element));
        }
    }
}
