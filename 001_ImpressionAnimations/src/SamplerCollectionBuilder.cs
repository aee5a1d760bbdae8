/*
 * Delegate type that builds a list of samplers for a target object from curves keyed by string.
 */
using System.Collections.Generic;

namespace Impression.Animations
{
    public delegate List<ISampler> SamplerCollectionBuilder(object target, IDictionary<string, Curve> curves);
}
