/*
 * Turns an XML element holding an effect asset name back into an Effect by loading it through the
 * ContentManager registered in the deserializer's context services.
 */
using System;
using System.Xml.Linq;

using Impression.Content;
using Impression.Graphics;

namespace Impression.Data
{
    public class EffectDataDeserializer : IDataDeserializer
    {
        #region Construstor

        public EffectDataDeserializer()
            : base() { }


        #endregion

        #region Implementation

        /// <summary>
        /// Matches only the exact Effect type, not derived types.
        /// </summary>
        public override bool CanDeserialize(System.Type type)
        {
            return type == typeof(Effect);
        }

        public override object Read(XElement element, Deserializer deserializer)
        {
            string content = element.Value;

            // Empty or missing text means no effect, so null is returned without needing a
            // ContentManager.
            if (!string.IsNullOrEmpty(content))
            {
                ContentManager cm = (ContentManager)deserializer.Context.Services.GetService(typeof(ContentManager));
                if (cm == null)
                {
                    throw new InvalidOperationException("Context is not contain ContentManager");
                }

                return cm.Load<Effect>(content);
            }

            return null;
        }

        #endregion
    }
}
