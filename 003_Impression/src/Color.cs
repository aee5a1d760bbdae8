using System;

namespace Impression
{
    /// <summary>
    /// A colour of four bytes, laid out R, G, B, A as GL's RGBA pixels.
    /// </summary>
    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        /// <summary>
        /// Channels are given in 0..1; they are clamped and scaled to 0..255.
        /// </summary>
        public Color(float r, float g, float b, float a)
        {
            R = ToByte(r);
            G = ToByte(g);
            B = ToByte(b);
            A = ToByte(a);
        }

        static byte ToByte(float value)
        {
            return (byte)Math.Round(Math.Max(0f, Math.Min(1f, value)) * 255f);
        }
    }
}
