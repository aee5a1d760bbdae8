using Impression.Animations;
using Impression.Content;
using System;
using System.Xml.Linq;

namespace Impression.Data
{
    /// <summary>
    /// Provides a mechanism for deserializing UIElement data into an XML object.
    /// </summary>
    public class AnimationClipDataDeserializer : IDataDeserializer
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the AnimationClipDataDeserializer class.
        /// </summary>
        public AnimationClipDataDeserializer()
        {
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Determines whether a value of this type can be deserialized from XML.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public override bool CanDeserialize(Type type)
        {
            return type == typeof(AnimationClip);
        }

        /// <summary>
        /// Returns the deserialized value from the UIElement.
        /// </summary>
        /// <param name="element">Represents an XML element.</param>
        /// <param name="deserializer">Provides a mechanism for deserializing UIElement data into an XML object.</param>
        public override object Read(XElement element, Deserializer deserializer)
        {
            // The element text is the content asset name written by AnimationClipDataSerializer.
            string value = element.Value;
            if (!String.IsNullOrEmpty(value))
            {
                var contentManager = (ContentManager)deserializer.Context.Services.GetService(typeof(ContentManager));
                // A ContentManager must be registered in the context services. Without one, a
                // non-empty name throws InvalidOperationException.
                if (contentManager == null)
                    throw new InvalidOperationException("Context is not contain ContentManager");
                
                return contentManager.Load<AnimationClip>(value);
            }
            // An empty element, as written for an unnamed clip, yields null.
            return null;
        }
        #endregion Methods
    }
}
