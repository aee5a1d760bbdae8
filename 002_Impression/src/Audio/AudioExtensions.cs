/*
 * Helpers for the audio code: Calculate3D turns listener and emitter positions into pan, pitch and
 * volume, the WAV pair packs raw 16-bit PCM into a WAV byte image and reads one back into samples,
 * sample rate and channel count, and GetOpenALPitch maps pitch onto a frequency multiplier. The
 * methods share no state, and the byte-array WavDecoder only wraps the stream one.
 */
using System;
using System.IO;
using OpenTK.Audio.OpenAL;

namespace Impression.Audio
{
    internal static class AudioExtensions
    {
        /// <summary>
        /// Pan is the cosine between the listener's side axis, Cross(Forward, Up), and the
        /// direction to the emitter. It is within [-1, 1] and is 0 straight ahead or behind, and
        /// when the emitter stands where the listener does, which has no direction.
        /// </summary>
        public static void Calculate3D(
            AudioListener listener,
            AudioEmitter emitter,
            float maxVolume,
            float speedOfSound,
            out float pan,
            out float pitch,
            out float volume)
        {
            // Vector from listener to emitter; its length is the distance used for both pan and
            // volume.
            var path = emitter.Position - listener.Position;
            
            pan = path.Length() == 0.0f ? 0.0f : Vector3.Dot(
                Vector3.Normalize(Vector3.Cross(listener.Forward, listener.Up)),
                Vector3.Normalize(emitter.Position - listener.Position));
            // Pitch is pan divided by the speed of sound, so it stays small: pan 1 at 343.5 gives
            // about 0.0029.
            pitch = (1.0f / speedOfSound) * pan;
            // Volume is maxVolume over distance, capped at maxVolume: with maxVolume 1, distance 4
            // gives 0.25 and distance 0.5 gives 2, capped to 1. At distance 0 the float division
            // gives infinity, so the cap applies.
            volume = Math.Min(maxVolume, maxVolume / path.Length());
        }

        public static byte[] WavEncoder(byte[] buffer, int sampleRate, int channels)
        {
            short bitsPerSample = 16;
            using (var stream = new MemoryStream(44 + buffer.Length))
            {
                using (var writer = new BinaryWriter(stream))
                {
                    writer.Write("RIFF".ToCharArray());
                    // The RIFF size counts everything after this field: the 36 remaining header
                    // bytes plus the data.
                    writer.Write(36 + buffer.Length);

                    writer.Write("WAVE".ToCharArray());
                    writer.Write("fmt ".ToCharArray());
                    writer.Write(16);
                    writer.Write((short)1);
                    writer.Write((short)channels);
                    writer.Write(sampleRate);
                    var blockAlign = (short)((bitsPerSample / 8) * channels);
                    // Byte rate is sampleRate times bytes per frame; 16-bit stereo at 44100 Hz has
                    // blockAlign 4 and writes 176400.
                    writer.Write(sampleRate * blockAlign);
                    writer.Write(blockAlign);
                    writer.Write(bitsPerSample);

                    writer.Write("data".ToCharArray());
                    writer.Write(buffer.Length);

                    writer.Write(buffer);

                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// Reads the header at fixed offsets and expects the data chunk right after a 16-byte fmt
        /// chunk; ids, sizes and format fields are read only to move past them. Disposing the
        /// reader also closes the caller's stream.
        /// </summary>
        public static void WavDecoder(Stream stream, out byte[] data, out int sampleRate, out int channels)
        {
            using (var reader = new BinaryReader(stream))
            {
                string chunkId = new string(reader.ReadChars(4));
                int chunkSize = reader.ReadInt32();
                string wavId = new string(reader.ReadChars(4));
                string fmtId = new string(reader.ReadChars(4));
                int fmtSize = reader.ReadInt32();
                short formatTag = reader.ReadInt16();
                channels = reader.ReadInt16();
                sampleRate = reader.ReadInt32();
                int bytePerSecond = reader.ReadInt32();
                short blockAlign = reader.ReadInt16();
                short bitsPerSample = reader.ReadInt16();
                string dataId = new string(reader.ReadChars(4));
                int dataSize = reader.ReadInt32();
                data = reader.ReadBytes(dataSize);
            }
        }

        public static void WavDecoder(byte[] file, out byte[] data, out int sampleRate, out int channels)
        {
            using (var stream = new MemoryStream(file))
            {
                WavDecoder(stream, out data, out sampleRate, out channels);
            }
        }

        public static float GetOpenALPitch(float pitch)
        {
            if (pitch < -1.0f || pitch > 1.0f)
            {
                throw new ArgumentOutOfRangeException("Pitch must be within [-1.0f, 1.0f]!");
            }

            // One unit of pitch is one octave: -1 gives 0.5, 0 gives 1 and 1 gives 2.
            return (float)Math.Pow(2.0f, pitch);
        }
    }
}
