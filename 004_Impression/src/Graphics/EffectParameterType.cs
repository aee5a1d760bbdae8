/*
 * Element type of an effect parameter: three scalar kinds and two texture kinds.
 */
namespace Impression.Graphics
{
    public enum EffectParameterType
    {
        Bool,
        Int32,
        Single,
        Texture2D,
        TextureCube,
    }
}
