/*
 * Reads a Sprite reference from XML by treating the element text as an asset name and loading it
 * through the ContentManager in the deserializer context's services.
 */
using System;
using System.Xml.Linq;

using Impression.Content;
using Impression.Graphics;

namespace Impression.Data
{
    public class SpriteDataDeserializer : IDataDeserializer
    {
        #region Construstor

        public SpriteDataDeserializer()
            : base() { }


        #endregion

        #region Implementation

        public override bool CanDeserialize(System.Type type)
        {
            // Only the exact Sprite type is accepted, not subclasses.
            return type == typeof(Sprite);
        }

        public override object Read(XElement element, Deserializer deserializer)
        {
            string content = element.Value;

            // Empty text returns null without a service lookup; otherwise a missing ContentManager
            // throws.
            if (!string.IsNullOrEmpty(content))
            {
                ContentManager cm = (ContentManager)deserializer.Context.Services.GetService(typeof(ContentManager));
                if (cm == null)
                {
                    throw new InvalidOperationException("Context is not contain ContentManager");
                }

                return cm.Load<Sprite>(content);
            }

            return null;
        }

        #endregion
    }
}
