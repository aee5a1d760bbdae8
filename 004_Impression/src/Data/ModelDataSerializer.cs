/*
 * Stores a Model in XML as just its name, which the matching deserializer loads again through the
 * content manager.
 */
using System;
using System.Xml.Linq;

using Impression.Content;
using Impression.Graphics;

namespace Impression.Data
{
    public class ModelDataSerializer : IDataSerializer
    {
        #region Construstor

        public ModelDataSerializer()
            : base() { }


        #endregion

        #region Implementation

        public override bool CanSerialize(System.Type type)
        {
            return type == typeof(Model);
        }

        public override void Write(XElement element, object value, Serializer serializer)
        {
            Model model = (Model)value;

            // Models with a null or empty name add no value to the element.
            if (!string.IsNullOrEmpty(model.Name))
            {
                element.SetValue(model.Name);
            }
        }

        #endregion
    }
}
