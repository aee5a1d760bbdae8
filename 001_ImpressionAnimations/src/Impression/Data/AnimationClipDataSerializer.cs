using Impression.Animations;
using Impression.Content;
using System;
using System.Xml.Linq;

namespace Impression.Data
{
    /// <summary>
    /// Provides a mechanism for serializing UIElement data into an XML object.
    /// </summary>
    public class AnimationClipDataSerializer : IDataSerializer
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the AnimationClipDataSerializer class.
        /// </summary>
        public AnimationClipDataSerializer()
        {
        }
        #endregion Constructors


        #region Methods
        /// <summary>
        /// Determines whether an instance of a specified type can be serialized.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public override bool CanSerialize(Type type)
        {
            return type == typeof(AnimationClip);
        }

        /// <summary>
        /// Serializes an individual value.
        /// </summary>
        /// <param name="element">Represents an XML element.</param>
        /// <param name="value">The value to be serialized.</param>
        /// <param name="serializer">Provides a mechanism for serializing UIElement data into an XML object.</param>
        public override void Write(XElement element, object value, Serializer serializer)
        {
            // Only the name is stored, not the curves. Reading it back loads the asset of that
            // name through ContentManager. A value that is not an AnimationClip throws
            // InvalidCastException here.
            var clip = (AnimationClip)value;
            // An unnamed clip leaves the element empty, which the deserializer reads back as null.
            if (!String.IsNullOrEmpty(clip.Name))
                element.SetValue(clip.Name);
        }
        #endregion Methods
    }
}
