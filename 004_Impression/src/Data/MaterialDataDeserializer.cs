/*
 * Resolves an XML element's text as a material asset name and loads that Material through the
 * ContentManager found in the deserializer context's services.
 */
using System;
using System.Xml.Linq;

using Impression.Content;
using Impression.Graphics;

namespace Impression.Data
{
    public class MaterialDataDeserializer : IDataDeserializer
    {
        #region Construstor

        public MaterialDataDeserializer()
            : base() { }


        #endregion

        #region Implementation

        public override bool CanDeserialize(System.Type type)
        {
            return type == typeof(Material);
        }

        public override object Read(XElement element, Deserializer deserializer)
        {
            string content = element.Value;
            // An empty element yields null before any service lookup, so no ContentManager is
            // needed for it.
            if (!string.IsNullOrEmpty(content))
            {
                ContentManager cm = (ContentManager)deserializer.Context.Services.GetService(typeof(ContentManager));
                // When text is present, a missing ContentManager is an error rather than a null
                // result.
                if (cm == null)
                {
                    throw new InvalidOperationException("Context is not contain ContentManager");
                }

                return cm.Load<Material>(content);
            }

            return null;
        }

        #endregion
    }
}
