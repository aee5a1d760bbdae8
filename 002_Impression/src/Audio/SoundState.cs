namespace Impression.Audio
{
    /// <summary>
    /// The playback state of a <see cref="SoundEffectInstance"/>.
    /// </summary>
    public enum SoundState
    {
        /// <summary>
        /// The sound is playing.
        /// </summary>
        Playing,

        /// <summary>
        /// The sound is paused.
        /// </summary>
        Paused,

        /// <summary>
        /// The sound is stopped, has ended or has not started.
        /// </summary>
        Stopped
    }
}
