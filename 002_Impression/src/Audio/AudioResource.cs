using System;

namespace Impression.Audio
{
    /// <summary>
    /// Represents an audio resource.
    /// </summary>
    public abstract class AudioResource : IDisposable
    {
        private bool _disposed;

        private string _name;
        private object _tag;

        /// <summary>
        /// Gets whether this AudioResource has been disposed.
        /// </summary>
        public bool IsDisposed
        {
            get { return _disposed; }
        }

        /// <summary>
        /// Gets the name of this AudioResource.
        /// </summary>
        public string Name
        {
            get { return _name; }
            internal set { _name = value; }
        }

        /// <summary>
        /// Gets or sets user-defined data associated with this resource.
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="AudioResource"/> class.
        /// </summary>
        protected AudioResource()
        {
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the <see cref="AudioResource"/> is
        /// reclaimed by garbage collection.
        /// </summary>
        ~AudioResource()
        {
            // A finalizer must not touch other managed objects, so it passes false and the base
            // class does nothing.
            OnDispose(false);
        }

        /// <summary>
        /// Immediately releases the unmanaged resources used by this <see cref="AudioResource"/>.
        /// </summary>
        public void Dispose()
        {
            OnDispose(true);
            // Once disposed explicitly, the finalizer is not needed and will not run
            // OnDispose(false) afterwards.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Immediately releases the unmanaged resources used by this <see cref="AudioResource"/>.
        /// </summary>
        ///
        /// <param name="dispose">
        /// A <see cref="Boolean"/> indicating whether the method call comes from a Dispose method (its value is
        /// <c>true</c>) or from a finalizer (its value is <c>false</c>).
        /// </param>
        protected virtual void OnDispose(bool dispose)
        {
            // Only an explicit Dispose marks the resource as disposed. Repeated calls are no-ops,
            // and overrides rely on IsDisposed to do their work once.
            if (dispose && !_disposed)
            {
                _disposed = true;
            }
        }
    }
}
