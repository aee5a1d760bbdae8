/*
 * Stores a SoundEffect in XML as its asset name only, which the deserializer reloads through the
 * ContentManager.
 */
using System;
using System.Xml.Linq;
using Impression.Audio;

namespace Impression.Data
{
    public class SoundEffectDataSerializer : IDataSerializer
    {
        public SoundEffectDataSerializer()
        {
        }

        public override bool CanSerialize(Type type)
        {
            return type == typeof(SoundEffect);
        }

        public override void Write(XElement element, object value, Serializer serializer)
        {
            var effect = ((SoundEffect)value);
            // A nameless effect leaves the element empty, so it reads back as null.
            if (!string.IsNullOrEmpty(effect.Name))
            {
                element.SetValue(effect.Name);
            }
        }
    }
}
