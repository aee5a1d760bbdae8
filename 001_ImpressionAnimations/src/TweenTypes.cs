/*
 * Declares the easing callback signature and the enums a tween uses to choose its curve and its
 * repeat behaviour.
 */
namespace Impression.Animations
{
    #region Ease Updater

    /// <summary>
    /// Returns the eased value at elapsedTime; Tween calls it once per vector component with that
    /// component's start and offset.
    /// </summary>
    public delegate float EaseUpdater(float elapsedTime, float from, float transition, float duration);

    #endregion

    #region Ease type

    public enum EaseType
    {
        Linear,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce,
        InCircular,
        OutCircular,
        InOutCircular,
        InCubic,
        OutCubic,
        InOutCubic,
        InElastic,
        OutElastic,
        InOutElastic,
        InExponential,
        OutExponential,
        InOutExponential,
        InQuadratic,
        OutQuadratic,
        InOutQuadratic,
        InQuartic,
        OutQuartic,
        InOutQuartic,
        InQuintic,
        OutQuintic,
        InOutQuintic,
        InSinusoidal,
        OutSinusoidal,
        InOutSinusoidal,
        None,
    }

    #endregion

    public enum RotateType
    {
        Short,
        Long,
    }

    /// <summary>
    /// Default and Once both finish after one pass, while Pingpong reverses direction after each
    /// pass.
    /// </summary>
    public enum LoopType
    {
        Default,
        Once,
        Loop,
        Pingpong,
    }
}
