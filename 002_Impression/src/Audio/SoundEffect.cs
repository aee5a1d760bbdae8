using System;
using System.Collections.Generic;
using System.IO;
using OpenTK.Audio.OpenAL;

namespace Impression.Audio
{
    /// <summary>
    /// This is the representation of a single loaded sound resource. It can be played back via
    /// the <see cref="Play()"/> methods or used to create a <see cref="SoundEffectInstance"/>.
    /// </summary>
    public class SoundEffect : AudioResource
    {
        /// <summary>
        /// These settings are static, so one value applies to every sound effect in the process.
        /// None of the setters check their range.
        /// </summary>
        private static float _masterVolume;
        private static float _speedOfSound;
        private static float _dopplerScale;
        private static float _distanceScale;

        /// <summary>
        /// The collection of all fire-and-forget instances.
        /// </summary>
        private static readonly List<SoundEffectInstance> _fireAndForgetInstances;

        /// <summary>
        /// The collection of weak references to all SoundEffect instances
        /// created associated with this SoundEffect.
        /// </summary>
        private readonly List<WeakReference> _weakReferences = new List<WeakReference>();

        private TimeSpan _duration;

        internal byte[] Data;
        internal float Rate;
        internal int Size;
        internal ALFormat Format;

        /// <summary>
        /// Gets or sets the overall volume of all sound effects. Individual sounds are scaled relative to this value.
        /// </summary>
        public static float MasterVolume
        {
            get { return _masterVolume; }
            set { _masterVolume = value; }
        }

        /// <summary>
        /// Gets or sets the speed of sound in air for Doppler Effect computations in meters per second. The default
        /// value is <c>343.5</c>.
        /// </summary>
        public static float SpeedOfSound
        {
            get { return _speedOfSound; }
            set { _speedOfSound = value; }
        }

        /// <summary>
        /// Gets or sets the scale of Doppler Effect computations. The default value is <c>1.0</c>.
        /// </summary>
        public static float DopplerScale
        {
            get { return _dopplerScale; }
            set { _dopplerScale = value; }
        }

        /// <summary>
        /// Gets or sets the scale of 3D distance calculations. Distances are always calculated in meters. Use this value
        /// to scale to some other measurement unit. The default value is <c>1.0</c>.
        /// </summary>
        public static float DistanceScale
        {
            get { return _distanceScale; }
            set { _distanceScale = value; }
        }

        /// <summary>
        /// Gets the length of this sound effect.
        /// </summary>
        public TimeSpan Duration
        {
            get { return _duration; }
        }

        /// <summary>
        /// Initializes static members of <see cref="SoundEffect"/> class.
        /// </summary>
        static SoundEffect()
        {
            _masterVolume = 1.0f;
            _speedOfSound = 343.5f;
            _dopplerScale = 1.0f;
            _distanceScale = 1.0f;
            _fireAndForgetInstances = new List<SoundEffectInstance>();

            // Hooks every effect into the frame update and shutdown. This happens the first time
            // the type is touched, before any sound can play.
            FrameworkDispatcher.OnUpdate += OnUpdate;
            FrameworkDispatcher.OnShutdown += OnShutdown;
        }

        public SoundEffect(
            byte[] buffer,
            int sampleRate,
            AudioChannels channels)
            : this(buffer, 0, buffer.Length, sampleRate, channels, 0, 0)
        {
        }

        public SoundEffect(
            byte[] buffer,
            int offset,
            int count,
            int sampleRate,
            AudioChannels channels,
            int loopStart,
            int loopLength)
        {
            Initialize(buffer, offset, count, sampleRate, channels, loopStart, loopLength);
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="AudioResource"/> is reclaimed by garbage collection.
        /// </summary>
        ~SoundEffect()
        {
            OnDispose(false);
        }

        public static SoundEffect FromStream(Stream stream)
        {
            byte[] allBytes;
            int rate;
            int channel;
            AudioExtensions.WavDecoder(stream, out allBytes, out rate, out channel);

            return new SoundEffect(allBytes, rate, (AudioChannels)channel);
        }

        private void Initialize(byte[] buffer, int offset, int count, int sampleRate, AudioChannels channels, int loopStart, int loopLength)
        {
            // Keeps the caller's array itself when the sound starts at its first byte; a slice
            // further in is copied, so that Data starts with the sound. Any audio that is not
            // stereo is treated as 16-bit mono.
            Data = buffer;
            if (offset != 0)
            {
                Data = new byte[count];
                Buffer.BlockCopy(buffer, offset, Data, 0, count);
            }
            Format = (channels == AudioChannels.Stereo) ? ALFormat.Stereo16 : ALFormat.Mono16;
            Rate = sampleRate;
            Size = count;

            // Each sample frame is channels * 2 bytes of 16-bit audio. For example, 176400 bytes
            // of stereo at 44100 Hz gives 44100 frames, or 1000 ms.
            var sampleCount = (float)count / ((int)channels * 2);
            _duration = TimeSpan.FromMilliseconds(sampleCount * 1000 / sampleRate);
        }

        public SoundEffectInstance CreateInstance()
        {
            return new SoundEffectInstance(this, false);
        }

        /// <summary>
        /// Full volume, unchanged pitch, centred pan.
        /// </summary>
        public bool Play()
        {
            return Play(1.0f, 0.0f, 0.0f);
        }

        /// <summary>
        /// Returns false rather than throwing when the effect is disposed or when creating or
        /// starting the instance fails. Failures are logged.
        /// </summary>
        public bool Play(float volume, float pitch, float pan)
        {
            if (IsDisposed)
            {
                return false;
            }

            try
            {
                var sei = new SoundEffectInstance(this, true)
                    {Volume = volume, Pitch = pitch, Pan = pan};

                // References to instances already collected are dropped, so the list does not
                // grow with every Play.
                _weakReferences.RemoveAll(weakReference => !weakReference.IsAlive);
                _weakReferences.Add(new WeakReference(sei));

                // Every access to the shared list takes its lock, because OnUpdate and OnDispose
                // also change it.
                lock (_fireAndForgetInstances)
                {
                    _fireAndForgetInstances.Add(sei);
                }

                sei.Play();
            }
            catch (Exception e)
            {
                Debug.LogError("Failed to play sound effect " + e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Immediately releases the unmanaged resources used by this <see cref="AudioResource"/>.
        /// </summary>
        ///
        /// <param name="dispose">
        /// A <see cref="Boolean"/> indicating whether the method call comes from a Dispose method (its value is
        /// <c>true</c>) or from a finalizer (its value is <c>false</c>).
        /// </param>
        protected override void OnDispose(bool dispose)
        {
            if (dispose && !IsDisposed)
            {
                // Drops the sample data first, so the effect can no longer feed new instances.
                Data = null;

                // Works on a copy of the weak references, then clears both lists. Dead references
                // are skipped.
                var toBeDisposed =
                    new List<WeakReference>(_weakReferences);

                lock (_fireAndForgetInstances)
                {
                    foreach (WeakReference weakReference in toBeDisposed)
                    {
                        var target = weakReference.Target as SoundEffectInstance;
                        if (target == null)
                        {
                            continue;
                        }

                        if (target.IsFireAndForget)
                        {
                            // Removed here so OnUpdate does not dispose the same instance a second
                            // time.
                            _fireAndForgetInstances.Remove(target);
                        }

                        target.Dispose();
                    }
                }

                toBeDisposed.Clear();
                _weakReferences.Clear();
            }

            base.OnDispose(dispose);
        }

        private static void OnUpdate()
        {
            ALAudioDevice.Instance.Update();

            lock (_fireAndForgetInstances)
            {
                // Stopped instances are collected first and removed afterwards, because removing
                // from a List while enumerating it throws InvalidOperationException.
                var instancesToRemove = new List<SoundEffectInstance>();

                foreach (var instance in _fireAndForgetInstances)
                {
                    if (instance.State == SoundState.Stopped)
                    {
                        instancesToRemove.Add(instance);
                    }
                }

                foreach (var instance in instancesToRemove)
                {
                    instance.Dispose();
                    _fireAndForgetInstances.Remove(instance);
                }
            }
        }

        private static void OnShutdown()
        {
            // Unhooks both handlers before the device is destroyed, so no later update reaches a
            // destroyed device.
            FrameworkDispatcher.OnUpdate -= OnUpdate;
            FrameworkDispatcher.OnShutdown -= OnShutdown;

            ALAudioDevice.DestroyInstance();
        }
    }
}
