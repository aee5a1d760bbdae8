/*
 * Turns an XML element whose text is an asset name back into a SoundEffect by loading it through
 * the ContentManager in the deserializer's context services.
 */
using System;
using System.Xml.Linq;
using Impression.Audio;
using Impression.Content;

namespace Impression.Data
{
    public class SoundEffectDataDeserializer : IDataDeserializer
    {
        public SoundEffectDataDeserializer()
        {
        }

        public override bool CanDeserialize(Type type)
        {
            return type == typeof(SoundEffect);
        }

        public override object Read(XElement element, Deserializer deserializer)
        {
            var value = element.Value;
            // Empty or missing text yields null, matching the empty element written for a nameless
            // effect.
            if (!string.IsNullOrEmpty(value))
            {
                var contentManager = (ContentManager)deserializer.Context.Services.GetService(typeof(ContentManager));
                if (contentManager == null)
                {
                    throw new InvalidOperationException("Context is not contain ContentManager");
                }

                return contentManager.Load<SoundEffect>(value);
            }

            return null;
        }
    }
}
