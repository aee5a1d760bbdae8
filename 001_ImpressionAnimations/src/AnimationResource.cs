using System;

namespace Impression.Animations
{
    /// <summary>
    /// Base class for animation clip.
    /// </summary>
    public abstract class AnimationResource : IDisposable
    {
        /// <summary>
        /// Set only through Dispose. The finalizer path leaves it false.
        /// </summary>
        private bool _disposed;
        private string _name;
        private object _tag;

        /// <summary>
        /// Get a value whether this object is disposed or not.
        /// </summary>
        public bool IsDisposed { get { return _disposed; } }

        /// <summary>
        /// Get or set a name of animation clip.
        /// </summary>
        public string Name
        {
            get { return _name; }
            // Set by the content reader from the asset name. The XML serializer writes only this
            // name.
            internal set { _name = value; }
        }

        /// <summary>
        /// Gets or sets an object associated with any animation resource.
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            // The animation code never reads this. It is free for callers.
            set { _tag = value; }
        }

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the AnimationResource class.
        /// </summary>
        protected AnimationResource()
        {
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~AnimationResource()
        {
            // Release animation resources.
            OnDispose(false);
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Release animation resources and suppress finalizer.
            OnDispose(true);
            // OnDispose has already run with true, so the finalizer is suppressed to avoid a
            // second call with false.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources used by the IResource object, and perform other cleanup operations before the
        /// Resource is reclaimed by garbage collection.
        /// </summary>
        /// <param name="dispose">
        /// A value indicating whether the method has been called by the System.IDisposable.Dispose method
        /// or by the finalizer, in that precedence. trues to release managed and unmanaged resources;false
        /// releases only unmanaged resources.
        /// </param>
        protected virtual void OnDispose(bool dispose)
        {
            // A finalizer call passes false and leaves the flag unset. Only the first Dispose call
            // sets it.
            if (dispose && !_disposed)
            {
                // Specified dispose and object was not disposed before.
                _disposed = true;
            }
        }
        #endregion Methods
    }
}
