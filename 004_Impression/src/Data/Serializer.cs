using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Impression.Content;

namespace Impression.Data
{
    /// <summary>
    /// Writes values into XML elements through the data serializers.
    /// </summary>
    public class Serializer
    {
        readonly List<IDataSerializer> _serializers = ContentManager.CreateAll<IDataSerializer>();

        /// <summary>
        /// Writes the value with the first serializer that takes its type.
        /// </summary>
        public void Serialize(XElement element, object value)
        {
            Type type = value.GetType();
            IDataSerializer serializer = _serializers.Find(s => s.CanSerialize(type));
            if (serializer == null)
                throw new NotSupportedException("No data serializer for " + type);

            serializer.Write(element, value, this);
        }
    }
}
