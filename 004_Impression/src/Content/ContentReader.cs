using System;
using System.IO;

namespace Impression.Content
{
    /// <summary>
    /// Reads an asset's stream for its ContentTypeReader. Values are little-endian and strings
    /// are length-prefixed UTF-8, as BinaryWriter writes them.
    /// </summary>
    public sealed class ContentReader : BinaryReader
    {
        readonly ContentManager _contentManager;
        readonly string _assetName;

        internal ContentReader(ContentManager contentManager, Stream input, string assetName)
            : base(input)
        {
            _contentManager = contentManager;
            _assetName = assetName;
        }

        public ContentManager ContentManager
        {
            get { return _contentManager; }
        }

        public string AssetName
        {
            get { return _assetName; }
        }

        /// <summary>
        /// Four bytes: R, G, B, A.
        /// </summary>
        public Color ReadColor()
        {
            var color = new Color();
            color.R = ReadByte();
            color.G = ReadByte();
            color.B = ReadByte();
            color.A = ReadByte();
            return color;
        }

        /// <summary>
        /// Four Int32: X, Y, Width, Height.
        /// </summary>
        public Rectangle ReadRectangle()
        {
            return new Rectangle(ReadInt32(), ReadInt32(), ReadInt32(), ReadInt32());
        }

        /// <summary>
        /// An asset name, loaded through the same content manager.
        /// </summary>
        public T ReadExternalReference<T>()
        {
            return _contentManager.Load<T>(ReadString());
        }

        /// <summary>
        /// A type tag (the full name of the value's type), then the value: built-in values
        /// inline, any other type through its ContentTypeReader.
        /// </summary>
        public T ReadObject<T>()
        {
            string tag = ReadString();
            switch (tag)
            {
                case "System.Boolean":
                    return (T)(object)ReadBoolean();
                case "System.Int32":
                    return (T)(object)ReadInt32();
                case "System.Single":
                    return (T)(object)ReadSingle();
                case "System.TimeSpan":
                    return (T)(object)new TimeSpan(ReadInt64());
                case "Impression.Vector2":
                    return (T)(object)new Vector2(ReadSingle(), ReadSingle());
                case "Impression.Vector3":
                    return (T)(object)new Vector3(ReadSingle(), ReadSingle(), ReadSingle());
                case "Impression.Vector4":
                    return (T)(object)new Vector4(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
                case "Impression.Curve":
                    // A key count, then each key's position and value.
                    var curve = new Curve();
                    int count = ReadInt32();
                    for (int i = 0; i < count; i++)
                        curve.Add(ReadSingle(), ReadSingle());
                    return (T)(object)curve;
                default:
                    return (T)ContentManager.GetReader(tag).ReadAsset(this);
            }
        }
    }
}
