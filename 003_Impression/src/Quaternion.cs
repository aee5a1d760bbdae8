namespace Impression
{
    /// <summary>
    /// A rotation as four floats.
    /// </summary>
    public struct Quaternion
    {
        public float X;
        public float Y;
        public float Z;
        public float W;
    }
}
