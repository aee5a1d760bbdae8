using System;

namespace Impression.Content
{
    /// <summary>
    /// Reads one type of asset; the content manager finds every reader with a public
    /// parameterless constructor.
    /// </summary>
    public abstract class ContentTypeReader
    {
        /// <summary>
        /// The type of object this reader builds.
        /// </summary>
        public abstract Type TargetType { get; }

        internal abstract object ReadAsset(ContentReader input);
    }

    /// <summary>
    /// Reads an asset of type T.
    /// </summary>
    public abstract class ContentTypeReader<T> : ContentTypeReader
    {
        public override Type TargetType
        {
            get { return typeof(T); }
        }

        internal override object ReadAsset(ContentReader input)
        {
            return Read(input, default(T));
        }

        protected abstract T Read(ContentReader input, T existingInstance);
    }
}
