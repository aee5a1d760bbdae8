using System;
using System.Xml.Linq;

namespace Impression.Data
{
    /// <summary>
    /// Reads values of the types it takes from XML elements; the Deserializer finds every
    /// subclass with a public parameterless constructor.
    /// </summary>
    public abstract class IDataDeserializer
    {
        public abstract bool CanDeserialize(Type type);

        public abstract object Read(XElement element, Deserializer deserializer);
    }
}
