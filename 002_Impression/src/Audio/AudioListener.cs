namespace Impression.Audio
{
    /// <summary>
    /// Information about the listening position of the player, used for simulated 3D audio.
    /// </summary>
    public class AudioListener
    {
        /// <summary>
        /// Plain storage with no normalising. Calculate3D takes the listener's side axis from
        /// Cross(Forward, Up), so callers should keep Forward and Up as perpendicular unit vectors.
        /// </summary>
        private Vector3 _forward;
        private Vector3 _position;
        private Vector3 _up;
        private Vector3 _velocity;

        /// <summary>
        /// The unit vector which is normal to the 'top' of the listener.
        /// </summary>
        public Vector3 Forward
        {
            get { return _forward; }
            set { _forward = value; }
        }

        /// <summary>
        /// World position of the audio listener.
        /// </summary>
        public Vector3 Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// The unit vector which represents the 'head' of the listener.
        /// </summary>
        /// <remarks>Note that this is the listeners up vector which can be different than the world 'up vector'.</remarks>
        public Vector3 Up
        {
            get { return _up; }
            set { _up = value; }
        }

        /// <summary>
        /// Used to scale the relative motion of a moving emitter with respect to the listener.
        /// </summary>
        public Vector3 Velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="AudioListener"/> class.
        /// </summary>
        public AudioListener()
        {
            // Defaults place the listener at the origin, facing Vector3.Forward, with Vector3.Up
            // as its head and no motion.
            Forward = Vector3.Forward;
            Position = Vector3.Zero;
            Up = Vector3.Up;
            Velocity = Vector3.Zero;
        }
    }
}
