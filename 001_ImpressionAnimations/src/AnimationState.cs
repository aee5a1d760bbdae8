using System.Collections.Generic;

namespace Impression.Animations
{
    /// <summary>
    /// Represent an state of an animation clip.
    /// </summary>
    public sealed class AnimationState
    {
        /// <summary>
        /// Seconds into the clip. Update wraps or clamps it whenever it leaves 0..Duration.
        /// </summary>
        private float _elapsedTime;
        private string _name;
        private bool _enabled;
        private LoopType _loopType;
        /// <summary>
        /// A negative speed plays backwards. Ping-pong flips the sign at each end.
        /// </summary>
        private float _speed;
        private List<ISampler> _samplers;

        /// <summary>
        /// Marks a copy made by Animation.PlayQueued. Animation removes such states when they
        /// finish.
        /// </summary>
        internal bool PlayQueuedReference;
        private Animation _animation;
        private AnimationClip _clip;


        /// <summary>
        /// Gets state name.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the animation state is enabled.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
            }
        }

        /// <summary>
        /// Gets or sets loop type for the animation state.
        /// </summary>
        public LoopType LoopType
        {
            get { return _loopType; }
            set
            {
                if (_loopType == value)
                    return;
                _loopType = value;
            }
        }

        /// <summary>
        /// Gets or sets playback speed for the animation state.
        /// </summary>
        public float Speed
        {
            get { return _speed; }
            set
            {
                if (MathHelper.Equal(_speed, value))
                    return;
                _speed = value;
            }
        }

        /// <summary>
        /// Gets clip that belongs to the state.
        /// </summary>
        public AnimationClip Clip
        {
            get { return _clip; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Animation state name.</param>
        /// <param name="animation">Animation holds the state.</param>
        /// <param name="clip">Clip attaches to the state.</param>
        public AnimationState(string name, Animation animation, AnimationClip clip)
        {
            _name = name;
            _animation = animation;
            _clip = clip;
            _speed = 1.0f;
            // Samplers are built once, from the clip's curves as they are at this moment. The clip
            // must not be null.
            _samplers = _animation.SamplerCollectionBuilder(animation.Target, _clip.Curves);
        }

        /// <summary>
        /// Updates animation state with elapsed time delta.
        /// This method returns true when state has be finished in this update.
        /// </summary>
        /// <param name="deltaTime">Elapsed time in seconds.</param>
        /// <returns>True when state has be finished in this update; otherwise false.</returns>
        public bool Update(float deltaTime)
        {
            bool finished = false;

            // Check if it's enabled.
            if (_enabled)
            {
                float totalSeconds = (float)_clip.Duration.TotalSeconds;

                // Update elapsed time.
                _elapsedTime += deltaTime * _speed;

                // Is animation finished?
                if (_elapsedTime >= _clip.Duration.TotalSeconds || _elapsedTime < 0.0f)
                {
                    // Resolve loop type if LoopType.Default is specified.
                    LoopType loopType = _loopType;
                    // Resolution order is the state's own loop type, then the animation's, then
                    // the clip's. If all three are Default, the switch treats it as Once.
                    if (_loopType == LoopType.Default) 
                    {
                        if (_animation.LoopType == LoopType.Default)
                            loopType = _clip.LoopType;
                        else
                            loopType = _animation.LoopType;
                    }

                    switch (loopType)
                    {
                        case LoopType.Default:
                        // Clamps to the end the state was moving toward and disables it. Only this
                        // branch reports finished.
                        case LoopType.Once:
                            // Auto Stop Here.
                            _elapsedTime = _speed > 0.0f ? totalSeconds : 0.0f;
                            _enabled = false;
                            finished = true;
                            break;
                        case LoopType.Loop:
                            // Moving forward, the overshoot carries over: a 2 s clip at elapsed
                            // 2.3 goes to 0.3. Only one wrap happens per update, so an overshoot
                            // beyond a full duration is wrapped again on the next update.
                            if (_speed > 0.0f)
                                _elapsedTime -= totalSeconds;
                            else
                                _elapsedTime = totalSeconds + _elapsedTime;
                            break;
                        case LoopType.Pingpong:
                            // Reflects off the end it reached. For a 2 s clip, elapsed 2.3 moving
                            // forward becomes 1.7, and elapsed -0.3 moving backward becomes 0.3.
                            // The sign flip below shows through Speed.
                            if (_speed > 0.0f)
                                _elapsedTime = totalSeconds + (totalSeconds - _elapsedTime);
                            else
                                _elapsedTime = -_elapsedTime;
                            _speed *= -1.0f;
                            break;
                    }
                }
            }
            // True only on the update in which a Once state stops. Loop and ping-pong never report
            // finished, and a disabled state returns false.
            return finished;
        }

        /// <summary>
        /// Call samplers and applies values to animated target.
        /// </summary>
        public void Sample()
        {
            // A disabled state writes nothing, so the target keeps the last value applied.
            if (!_enabled)
                return;

            if (_samplers != null)
            {
                for (int i = 0; i < _samplers.Count; i++)
                    _samplers[i].Sample(_elapsedTime);
            }
        }

        /// <summary>
        /// Resets elapsed time to zero.
        /// </summary>
        public void Reset()
        {
            // Rewinds time only. A speed that ping-pong flipped negative stays negative.
            _elapsedTime = 0.0f;
        }
    }
}
