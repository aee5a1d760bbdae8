using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Impression.Animations
{
    /// <summary>
    /// Holds the named states built from clips for one target. Names map to list positions through
    /// _stateIndexes. Play-queued copies live in the same list under generated names until they
    /// finish.
    /// </summary>
    public sealed class Animation : IEnumerable<AnimationState>
    {
        // A dictionary that maps from animation clip name to animation state index.
        private Dictionary<string, int> _stateIndexes = new Dictionary<string, int>();

        /// <summary>
        /// Fallback for states whose own loop type is Default. It is consulted only when a state
        /// reaches an end of its clip.
        /// </summary>
        private LoopType _loopType;
        private string _defaultClipName;

        private List<AnimationState> _states = new List<AnimationState>(1);
        private object _target;
        private SamplerCollectionBuilder _samplerCollectionBuilder;

        /// <summary>
        /// Get loop type.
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
        /// Get or set active clip.
        /// </summary>
        public AnimationClip Clip
        {
            // Returns null when no clip was set or the clip's name was empty, because the state is
            // looked up by name.
            get { return GetClip(_defaultClipName); }
            set
            {
                // A clip with a null or empty Name is not added, so Clip reads back null and
                // Play() returns false. A null clip throws here.
                AddClip(value, value.Name);
                _defaultClipName = value.Name;
            }
        }

        /// <summary>
        /// Get state by name.
        /// </summary>
        /// <param name="name">State name.</param>
        /// <returns>Animation state.</returns>
        public AnimationState this[string name]
        {
            // A null name throws from the dictionary lookup. An unknown name gives null.
            get
            {
                if (_stateIndexes.ContainsKey(name))
                    return _states[_stateIndexes[name]];
                return null;
            }
        }

        /// <summary>
        /// Get whether this animation is playing.
        /// </summary>
        public bool IsPlaying
        {
            // Play-queued copies count once they are enabled. A copy that is still waiting is
            // disabled and does not count.
            get { return _states.Any(s => s.Enabled); }
        }

        /// <summary>
        /// Get animated target.
        /// </summary>
        public object Target
        {
            get { return _target; }
        }

        /// <summary>
        /// Get sampler collection builder.
        /// </summary>
        public SamplerCollectionBuilder SamplerCollectionBuilder
        {
            get { return _samplerCollectionBuilder; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="target">Animated target.</param>
        /// <param name="samplerCollectionBuilder">SamplerCollectionBuilder to be used while creating new states.</param>
        public Animation(object target, SamplerCollectionBuilder samplerCollectionBuilder)
        {
            // Both arguments are required. Every state created later passes this target to the
            // builder.
            if (target == null)
                throw new ArgumentNullException("target");
            _target = target;

            if (samplerCollectionBuilder == null)
                throw new ArgumentNullException("samplerCollectionBuilder");
            _samplerCollectionBuilder = samplerCollectionBuilder;
        }

        /// <summary>
        /// Updates animation by deltaTime
        /// </summary>
        /// <param name="deltaTime">Elasped time in seconds.</param>
        public void Update(float deltaTime)
        {
            if (_states.Count <= 0)
                return;

            bool finished = false;
            bool playQueued = false;
            // Walks backwards so that RemoveAt(i) only shifts entries that have already been
            // visited.
            for (int i = _states.Count - 1; i >= 0; i--)
            {
                AnimationState state = _states[i];
                // Read before the state updates, so a queued copy that finishes and is removed
                // this frame still counts.
                playQueued |= state.PlayQueuedReference;

                // Update state.
                if (state.Update(deltaTime))
                {
                    // If this state is play-queued reference then remove it otherwise state if finished playing set enabled = false
                    if (state.PlayQueuedReference)
                    {
                        _stateIndexes.Remove(state.Name);
                        _states.RemoveAt(i);
                        // The states after it move down one place.
                        for (int j = i; j < _states.Count; j++)
                            _stateIndexes[_states[j].Name] = j;
                    }
                    else
                    {
                        // Only ordinary states set this. It is true only on the update in which
                        // such a state stops, because AnimationState.Update reports finishing
                        // once.
                        finished = true;
                    }
                }
            }

            // If any play queued items available change resume them.
            if (playQueued && finished)
            {
                // Every waiting queued copy is enabled at once, not one after another.
                for (int i = 0; i < _states.Count; i++)
                {
                    if (_states[i].PlayQueuedReference)
                    {
                        _states[i].Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Samples current state and apply values to target.
        /// </summary>
        public void Sample()
        {
            if (_states.Count <= 0)
                return;

            // States apply in list order. When two enabled states drive the same property, the
            // later state's value is what stays on the target.
            for (int i = 0; i < _states.Count; i++)
            {
                _states[i].Sample();
            }
        }

        /// <summary>
        /// Reset all states.
        /// </summary>
        public void Reset()
        {
            // Rewinds time only. Enabled flags and speeds are kept, including a sign flipped by
            // ping-pong.
            for (int i = 0; i < _states.Count; i++)
            {
                _states[i].Reset();
            }
        }

        /// <summary>
        /// Reset an state.
        /// </summary>
        /// <param name="name">State name.</param>
        public void Reset(string name)
        {
            if (_stateIndexes.ContainsKey(name))
                this[name].Reset();
        }

        /// <summary>
        /// Play default clip.
        /// </summary>
        /// <returns>True when default clip is available.</returns>
        public bool Play()
        {
            return Play(_defaultClipName);
        }

        /// <summary>
        /// Play a clip.
        /// </summary>
        /// <param name="name">Clip name.</param>
        /// <returns>True when clip is available.</returns>
        public bool Play(string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;

            if (!_stateIndexes.ContainsKey(name))
                return false;

            // Stop all states.
            Stop();

            // Stop above has disabled every other state, including queued copies, so only this
            // state is enabled.
            this[name].Enabled = true;
            // A Once clip that finished sits at its end time and would stop again on the next
            // update, so it is rewound. The clip's own loop type decides this, not the state's or
            // the animation's. Other clips resume from their current elapsed time.
            if (this[name].Clip.LoopType == LoopType.Once)
                this[name].Reset();
            return true;
        }

        /// <summary>
        /// Queues a clip in order to play after all enabled states.
        /// </summary>
        /// <param name="name">Clip name.</param>
        /// <returns></returns>
        public AnimationState PlayQueued(string name)
        {
            // Create a reference to a play queued animation.
            AnimationState state = this[name];
            if (state != null)
            {
                // A fresh Guid name never matches an existing state, so AddState appends a
                // separate copy instead of replacing the named state. Each copy builds its own
                // samplers for the same target.
                state = new AnimationState(Guid.NewGuid().ToString(), this, state.Clip);
                // Starts right away when nothing is playing. Otherwise it waits for Update to
                // enable it once an ordinary state finishes.
                state.Enabled = !IsPlaying;
                state.PlayQueuedReference = true;
                AddState(state);
            }
            // Null when no state has this name.
            return state;
        }

        /// <summary>
        /// Stop playing any animation.
        /// </summary>
        public void Stop()
        {
            if (_states.Count <= 0)
                return;

            for (int i = 0; i < _states.Count; i++)
            {
                // Queued copies are disabled too, but they are not removed.
                _states[i].Enabled = false;
            }
        }

        /// <summary>
        /// Stop playing a state.
        /// </summary>
        /// <param name="name">State name.</param>
        public void Stop(string name)
        {
            if (_stateIndexes.ContainsKey(name))
                _states[_stateIndexes[name]].Enabled = false;
        }

        /// <summary>
        /// Get clip from an state by name.
        /// </summary>
        /// <param name="name">State name.</param>
        /// <returns></returns>
        public AnimationClip GetClip(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            if (_stateIndexes.ContainsKey(name))
                return _states[_stateIndexes[name]].Clip;
            return null;
        }

        /// <summary>
        /// Creates a new an state from clip by name.
        /// </summary>
        /// <param name="clip">AnimationClip.</param>
        /// <param name="name">State name.</param>
        public void AddClip(AnimationClip clip, string name)
        {
            // Null or empty names are ignored without notice. An existing name has its state
            // replaced by a new one, which loses its elapsed time and enabled flag.
            if (string.IsNullOrEmpty(name))
                return;

            // Creates new animation state from clip and add it into collection.
            AddState(new AnimationState(name, this, clip));
        }

        /// <summary>
        /// Add state into state collection.
        /// </summary>
        /// <param name="state">State to be added.</param>
        private void AddState(AnimationState state)
        {
            if (_states == null)
                _states = new List<AnimationState>(1);

            if (_stateIndexes.ContainsKey(state.Name))
            {
                // Replaces the state in place so the stored index stays valid.
                _states[_stateIndexes[state.Name]] = state;
            }
            else
            {
                // The count before Add is the position the state takes after it.
                _stateIndexes[state.Name] = _states.Count;
                _states.Add(state);
            }
        }

        /// <summary>
        /// Get either a state with its name is playing.
        /// </summary>
        /// <param name="name">State name.</param>
        /// <returns>True when state is playing; otherwise false.</returns>
        public bool IsStatePlaying(string name)
        {
            if (_stateIndexes.ContainsKey(name))
                return _states[_stateIndexes[name]].Enabled;
            return false;
        }

        /// <summary>
        /// Gets numer of animation states.
        /// </summary>
        /// <returns></returns>
        public int GetStateCount()
        {
            // Includes queued copies still in the list.
            return _states.Count;
        }

        #region IEnumerable Members
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<AnimationState> GetEnumerator()
        {
            // This is the List enumerator. Adding a clip during enumeration, or an Update that
            // removes a finished queued copy, makes the next MoveNext throw.
            return _states.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _states.GetEnumerator();
        }
        #endregion // IEnumerable Members
    }
}
