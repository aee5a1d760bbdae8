/*
 * Writes a Material to XML as its name so it can be loaded again by name.
 */
using System;
using System.Xml.Linq;

using Impression.Content;
using Impression.Graphics;

namespace Impression.Data
{
    public class MaterialDataSerializer : IDataSerializer
    {
        #region Construstor

        public MaterialDataSerializer()
            : base() { }


        #endregion

        #region Implementation

        public override bool CanSerialize(System.Type type)
        {
            return type == typeof(Material);
        }

        public override void Write(XElement element, object value, Serializer serializer)
        {
            Material material = (Material)value;

            // Read-only materials and ones without a name write nothing into the element; an empty
            // element deserializes to null.
            if (!material.IsReadOnly && !string.IsNullOrEmpty(material.Name))
            {
                element.SetValue(material.Name);
            }
        }

        #endregion
    }
}
