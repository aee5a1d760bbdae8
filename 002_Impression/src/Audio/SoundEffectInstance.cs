using System;
using OpenTK.Audio.OpenAL;

namespace Impression.Audio
{
    /// <summary>
    /// A single playing, paused or stopped sound of a <see cref="SoundEffect"/>, played on its own OpenAL source.
    /// </summary>
    public class SoundEffectInstance : IDisposable
    {
        private readonly SoundEffect _effect;
        private readonly bool _isFireAndForget;

        /// <summary>
        /// The OpenAL names, taken by Play and 0 while none is held.
        /// </summary>
        private int _buffer;
        private int _source;

        private float _volume;
        private float _pitch;
        private float _pan;

        /// <summary>
        /// Gets whether <see cref="SoundEffect.Play()"/> made this instance, to be disposed once it stops.
        /// </summary>
        public bool IsFireAndForget
        {
            get { return _isFireAndForget; }
        }

        /// <summary>
        /// Gets or sets the volume, from 0 (silent) to 1 (full). The source's gain is this times
        /// <see cref="SoundEffect.MasterVolume"/>.
        /// </summary>
        public float Volume
        {
            get { return _volume; }
            set
            {
                _volume = value;
                if (_source != 0)
                {
                    AL.Source(_source, ALSourcef.Gain, _volume * SoundEffect.MasterVolume);
                }
            }
        }

        /// <summary>
        /// Gets or sets the pitch within [-1, 1], one octave down to one octave up. Values outside it throw
        /// <see cref="ArgumentOutOfRangeException"/>.
        /// </summary>
        public float Pitch
        {
            get { return _pitch; }
            set
            {
                var alPitch = AudioExtensions.GetOpenALPitch(value);
                _pitch = value;
                if (_source != 0)
                {
                    AL.Source(_source, ALSourcef.Pitch, alPitch);
                }
            }
        }

        /// <summary>
        /// Gets or sets the pan within [-1, 1], from full left through centre (0) to full right.
        /// </summary>
        public float Pan
        {
            get { return _pan; }
            set
            {
                _pan = value;
                if (_source != 0)
                {
                    // Relative to the listener, one unit away, so the distance never lowers the gain:
                    // -1 is to the left, 0 straight ahead and 1 to the right.
                    AL.Source(_source, ALSource3f.Position, _pan, 0f, -(float)Math.Sqrt(1f - _pan * _pan));
                }
            }
        }

        /// <summary>
        /// Gets the state of the source; Stopped while the instance holds none.
        /// </summary>
        public SoundState State
        {
            get
            {
                if (_source == 0)
                {
                    return SoundState.Stopped;
                }

                switch (AL.GetSourceState(_source))
                {
                    case ALSourceState.Playing:
                        return SoundState.Playing;
                    case ALSourceState.Paused:
                        return SoundState.Paused;
                    default:
                        return SoundState.Stopped;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SoundEffectInstance"/> class at full volume, unchanged pitch and
        /// centred pan.
        /// </summary>
        public SoundEffectInstance(SoundEffect effect, bool isFireAndForget)
        {
            _effect = effect;
            _isFireAndForget = isFireAndForget;
            _volume = 1.0f;
        }

        /// <summary>
        /// Sets pan, pitch and volume for an emitter heard by a listener, as
        /// <see cref="AudioExtensions.Calculate3D"/> gives them.
        /// </summary>
        public void Apply3D(AudioListener listener, AudioEmitter emitter)
        {
            float pan;
            float pitch;
            float volume;
            AudioExtensions.Calculate3D(listener, emitter, 1.0f, SoundEffect.SpeedOfSound, out pan, out pitch, out volume);

            Pan = pan;
            Pitch = pitch;
            Volume = volume;
        }

        /// <summary>
        /// Plays the sound from the start, or goes on from where it was paused. A stopped instance takes a new
        /// source and buffer when the device has freed its old ones.
        /// </summary>
        public void Play()
        {
            if (_source == 0)
            {
                // The device makes its context current, which the calls below need.
                var device = ALAudioDevice.Instance;

                _buffer = AL.GenBuffer();
                AL.BufferData(_buffer, _effect.Format, _effect.Data, _effect.Size, (int)_effect.Rate);

                _source = AL.GenSource();
                AL.Source(_source, ALSourcei.Buffer, _buffer);
                AL.Source(_source, ALSourceb.SourceRelative, true);
                Volume = _volume;
                Pitch = _pitch;
                Pan = _pan;

                device.Add(this);
            }

            AL.SourcePlay(_source);
        }

        /// <summary>
        /// Stops the sound at once.
        /// </summary>
        public void Stop()
        {
            if (_source != 0)
            {
                AL.SourceStop(_source);
            }
        }

        /// <summary>
        /// Stops the sound and frees its source and buffer.
        /// </summary>
        public void Dispose()
        {
            if (_source != 0)
            {
                ALAudioDevice.Instance.Remove(this);
                Release();
            }
        }

        /// <summary>
        /// Deletes the source, which stops it, then its buffer.
        /// </summary>
        internal void Release()
        {
            AL.DeleteSource(_source);
            AL.DeleteBuffer(_buffer);
            _source = 0;
            _buffer = 0;
        }
    }
}
