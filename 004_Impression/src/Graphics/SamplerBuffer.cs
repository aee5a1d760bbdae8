/*
 * One sampler binding, pairing an effect parameter's name and id with a resource id and kind, and
 * with a sampler state and its id.
 */
namespace Impression.Graphics
{
    internal struct SamplerBuffer
    {
        public string ParameterName;
        public int ParameterId;
        public int ResourceId;
        public ResourceType ResourceType;
        public int SamplerStateId;
        public SamplerState SamplerState;
    }
}
