/*
 * Maps each service type to a single provider object; Game registers its ContentManager here.
 */
using System;
using System.Collections.Generic;

namespace Impression
{
    /// <summary>
    /// The game's services by type; an absent type gives null.
    /// </summary>
    public class GameServiceContainer : IServiceProvider
    {
        readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the type is already registered, so remove a
        /// provider before replacing it.
        /// </summary>
        public void AddService(Type type, object provider)
        {
            _services.Add(type, provider);
        }

        public object GetService(Type type)
        {
            object provider;
            _services.TryGetValue(type, out provider);
            return provider;
        }

        public void RemoveService(Type type)
        {
            _services.Remove(type);
        }
    }
}
