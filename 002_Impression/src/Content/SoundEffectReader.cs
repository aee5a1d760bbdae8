/*
 * Builds a SoundEffect from a channel count, sample rate, byte count and sample bytes read in that
 * order, named after the asset.
 */
using Impression.Audio;

namespace Impression.Content
{
    internal class SoundEffectReader : ContentTypeReader<SoundEffect>
    {
        public SoundEffectReader()
            : base()
        {
        }

        protected override SoundEffect Read(ContentReader input, SoundEffect existingInstance)
        {
            short channelSize = input.ReadInt16();
            // A count of 2 becomes stereo; any other value becomes mono.
            var channel = (AudioChannels)((channelSize == 2) ? 2 : 1);
            int sampleRate = input.ReadInt32();
            int buffer = input.ReadInt32();
            byte[] bufferBytes = input.ReadBytes(buffer);

            return new SoundEffect(bufferBytes, sampleRate, channel) {Name = input.AssetName};
        }
    }
}
