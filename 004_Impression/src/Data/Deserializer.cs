using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Impression.Content;

namespace Impression.Data
{
    /// <summary>
    /// Reads values from XML elements through the data deserializers, within a game whose
    /// Services hold the ContentManager.
    /// </summary>
    public class Deserializer
    {
        readonly List<IDataDeserializer> _deserializers = ContentManager.CreateAll<IDataDeserializer>();
        readonly Game _context;

        public Deserializer(Game context)
        {
            _context = context;
        }

        public Game Context
        {
            get { return _context; }
        }

        /// <summary>
        /// Reads the element as T with the first deserializer that takes T.
        /// </summary>
        public T Deserialize<T>(XElement element)
        {
            IDataDeserializer deserializer = _deserializers.Find(d => d.CanDeserialize(typeof(T)));
            if (deserializer == null)
                throw new NotSupportedException("No data deserializer for " + typeof(T));

            return (T)deserializer.Read(element, this);
        }
    }
}
