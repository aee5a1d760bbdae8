using System;
using System.Collections.Generic;
using OpenTK;
using OpenTK.Audio.OpenAL;

namespace Impression.Audio
{
    /// <summary>
    /// The default OpenAL device and its context, which every sound plays through.
    /// </summary>
    internal sealed class ALAudioDevice
    {
        private static ALAudioDevice _instance;

        private readonly IntPtr _device;
        private readonly ContextHandle _context;

        /// <summary>
        /// The instances that hold an OpenAL source and buffer.
        /// </summary>
        private readonly List<SoundEffectInstance> _instances = new List<SoundEffectInstance>();

        /// <summary>
        /// Gets the device, opening it and making its context current on first use.
        /// </summary>
        public static ALAudioDevice Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ALAudioDevice();
                }

                return _instance;
            }
        }

        private ALAudioDevice()
        {
            _device = Alc.OpenDevice(null);
            _context = Alc.CreateContext(_device, (int[])null);
            Alc.MakeContextCurrent(_context);
        }

        /// <summary>
        /// Releases the context and closes the device. The next use of <see cref="Instance"/> opens them again.
        /// </summary>
        public static void DestroyInstance()
        {
            if (_instance == null)
            {
                return;
            }

            Alc.MakeContextCurrent(ContextHandle.Zero);
            Alc.DestroyContext(_instance._context);
            Alc.CloseDevice(_instance._device);
            _instance = null;
        }

        /// <summary>
        /// Frees the source and buffer of every instance that has stopped. Playing it again takes new ones.
        /// </summary>
        public void Update()
        {
            lock (_instances)
            {
                for (int i = _instances.Count - 1; i >= 0; i--)
                {
                    if (_instances[i].State == SoundState.Stopped)
                    {
                        _instances[i].Release();
                        _instances.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Tracks an instance that has taken a source and buffer.
        /// </summary>
        public void Add(SoundEffectInstance instance)
        {
            lock (_instances)
            {
                _instances.Add(instance);
            }
        }

        /// <summary>
        /// Stops tracking an instance that frees its own source and buffer.
        /// </summary>
        public void Remove(SoundEffectInstance instance)
        {
            lock (_instances)
            {
                _instances.Remove(instance);
            }
        }
    }
}
