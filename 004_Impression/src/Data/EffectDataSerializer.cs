/*
 * Writes an Effect to XML as its name only, the counterpart of reading a name back through the
 * content manager.
 */
using System;
using System.Xml.Linq;

using Impression.Content;
using Impression.Graphics;

namespace Impression.Data
{
    public class EffectDataSerializer : IDataSerializer
    {
        #region Construstor

        public EffectDataSerializer()
            : base() { }


        #endregion

        #region Implementation

        public override bool CanSerialize(System.Type type)
        {
            return type == typeof(Effect);
        }

        public override void Write(XElement element, object value, Serializer serializer)
        {
            Effect effect = (Effect)value;

            // A null or empty name leaves the element untouched; an empty element deserializes to
            // null.
            if (!string.IsNullOrEmpty(effect.Name))
            {
                element.SetValue(effect.Name);
            }
        }

        #endregion
    }
}
