/*
 * Shape of an effect parameter: single value, vector or matrix.
 */
namespace Impression.Graphics
{
    public enum EffectParameterClass
    {
        Scalar,
        Vector,
        Matrix,
    }
}
