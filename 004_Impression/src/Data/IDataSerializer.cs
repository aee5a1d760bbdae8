using System;
using System.Xml.Linq;

namespace Impression.Data
{
    /// <summary>
    /// Writes values of the types it takes into XML elements; the Serializer finds every subclass
    /// with a public parameterless constructor.
    /// </summary>
    public abstract class IDataSerializer
    {
        public abstract bool CanSerialize(Type type);

        public abstract void Write(XElement element, object value, Serializer serializer);
    }
}
