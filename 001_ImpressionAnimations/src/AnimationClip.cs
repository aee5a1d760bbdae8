using System;
using System.Collections.Generic;

namespace Impression.Animations
{
    /// <summary>
    /// Represent an animation clip.
    /// </summary>
    public sealed class AnimationClip : AnimationResource
    {
        /// <summary>
        /// States wrap or stop at this duration, which they read as seconds.
        /// </summary>
        private TimeSpan _duration;
        private LoopType _loopType;
        private IDictionary<string, Curve> _curves;

        /// <summary>
        /// Get duration of animation clip.
        /// </summary>
        public TimeSpan Duration
        {
            get { return _duration; }
        }
        
        /// <summary>
        /// Get loop type of animation clip.
        /// </summary>
        public LoopType LoopType
        {
            get { return _loopType; }
        }
        
        /// <summary>
        /// Get animation curves defined.
        /// </summary>
        public IDictionary<string, Curve> Curves
        {
            get { return _curves; }
        }

        /// <summary>
        /// Constructor init with duration and loop type.
        /// </summary>
        /// <param name="duration">Clip duration.</param>
        /// <param name="loopType">Loop type.</param>
        /// <param name="curves">Curves collection.</param>
        public AnimationClip(TimeSpan duration, LoopType loopType, IDictionary<string, Curve> curves)
        {
            // Init properties.
            _duration = duration;
            _loopType = loopType;
            // The caller's dictionary is kept as given, not copied. Later changes to it show
            // through Curves and in states created afterwards.
            _curves = curves;
        }

        /// <summary>
        /// Releases the resources used by the AnimationClip object, and perform other cleanup operations before the
        /// AnimationClip is reclaimed by garbage collection.
        /// </summary>
        /// <param name="dispose">
        /// A value indicating whether the method has been called by the System.IDisposable.Dispose method
        /// or by the finalizer, in that precedence. trues to release managed and unmanaged resources;false
        /// releases only unmanaged resources.
        /// </param>
        protected override void OnDispose(bool dispose)
        {
            // Check if AnimationClip is not disposed.
            if (!IsDisposed)
            {
                // Clear curves.
                _curves.Clear();
                // Clear above empties the dictionary passed to the constructor, and every other
                // holder of it sees it emptied. IsDisposed is read before base.OnDispose sets it,
                // so a second Dispose skips this block.
                _curves = null;
            }

            // Call to the base object method to release resources.
            base.OnDispose(dispose);
        }
    }
}
