using System.Collections.Generic;

namespace Impression.Graphics
{
    /// <summary>
    /// An effect's parameters by uniform name.
    /// </summary>
    public sealed class EffectParameterCollection
    {
        private readonly Dictionary<string, EffectParameter> _parameters;

        internal EffectParameterCollection(Dictionary<string, EffectParameter> parameters)
        {
            _parameters = parameters;
        }

        /// <summary>
        /// The parameter of that name, or null when the effect has none.
        /// </summary>
        public EffectParameter this[string name]
        {
            get
            {
                EffectParameter parameter;
                _parameters.TryGetValue(name, out parameter);
                return parameter;
            }
        }
    }
}
