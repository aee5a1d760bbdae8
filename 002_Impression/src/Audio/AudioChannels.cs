namespace Impression.Audio
{
    /// <summary>
    /// The number of channels in a sound; the value is the channel count.
    /// </summary>
    public enum AudioChannels
    {
        /// <summary>
        /// One channel.
        /// </summary>
        Mono = 1,

        /// <summary>
        /// Two channels, left and right.
        /// </summary>
        Stereo = 2
    }
}
