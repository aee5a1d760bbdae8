/*
 * Interface for objects that are evaluated at an elapsed time and given curves by string key.
 */
using Impression.Animations;

namespace Impression.Animations
{
    public interface ISampler
    {
        void Sample(float elapsedTime);

        bool SetCurve(string key, Curve value);
    }
}
