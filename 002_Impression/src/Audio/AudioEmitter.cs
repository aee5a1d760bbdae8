using System;

namespace Impression.Audio
{
    /// <summary>
    /// A point source of audio used for simulated 3D audio.
    /// </summary>
    public class AudioEmitter
    {
        private float _dopplerScale;

        private Vector3 _forward;
        private Vector3 _position;
        private Vector3 _up;
        private Vector3 _velocity;

        /// <summary>
        /// Used to exaggerate or diminish the doppler effect on an emitter.
        /// </summary>
        public float DopplerScale
        {
            get { return _dopplerScale; }
            set
            {
                // Zero is accepted, and only negative scales are rejected.
                // SoundEffect.DopplerScale has no such check.
                if (value < 0f)
                {
                    throw new ArgumentOutOfRangeException("DopplerScale must be greater than or equal to 0.0f");
                }

                _dopplerScale = value;
            }
        }

        /// <summary>
        /// The unit vector which is normal to the 'top' of the emitter.
        /// </summary>
        public Vector3 Forward
        {
            get { return _forward; }
            set { _forward = value; }
        }

        /// <summary>
        /// The world position of the emitter.
        /// </summary>
        public Vector3 Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// The unit vector which represents the 'head' of the emitter.
        /// </summary>
        /// <remarks>Note that this is the emitters up vector which can be different than the world 'up vector'.</remarks>
        public Vector3 Up
        {
            get { return _up; }
            set { _up = value; }
        }

        /// <summary>
        /// Used to scale the relative motion of the emitter with respect to a listener.
        /// </summary>
        public Vector3 Velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="AudioEmitter"/> class.
        /// </summary>
        public AudioEmitter()
        {
            // A scale of 1.0 leaves the Doppler effect unchanged. It matches the default of
            // SoundEffect.DopplerScale.
            _dopplerScale = 1.0f;

            // Uses the same orientation defaults as AudioListener. Calculate3D reads only the
            // emitter's Position, so a default emitter at a default listener's position is at
            // distance zero and gets full maxVolume.
            Forward = Vector3.Forward;
            Position = Vector3.Zero;
            Up = Vector3.Up;
            Velocity = Vector3.Zero;
        }
    }
}
