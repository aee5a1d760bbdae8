/*
 * Reads a Model reference from XML: the element text is an asset name, loaded through the
 * ContentManager taken from the deserializer context's services.
 */
using System;
using System.Xml.Linq;

using Impression.Content;
using Impression.Graphics;

namespace Impression.Data
{
    public class ModelDataDeserializer : IDataDeserializer
    {
        #region Construstor

        public ModelDataDeserializer()
            : base() { }


        #endregion

        #region Implementation

        /// <summary>
        /// Only the exact Model type is accepted.
        /// </summary>
        public override bool CanDeserialize(System.Type type)
        {
            return type == typeof(Model);
        }

        public override object Read(XElement element, Deserializer deserializer)
        {
            string content = element.Value;

            // No text means no model, so null is returned and the services are not consulted.
            if (!string.IsNullOrEmpty(content))
            {
                ContentManager cm = (ContentManager)deserializer.Context.Services.GetService(typeof(ContentManager));
                if (cm == null)
                {
                    throw new InvalidOperationException("Context is not contain ContentManager");
                }

                return cm.Load<Model>(content);
            }

            return null;
        }

        #endregion
    }
}
