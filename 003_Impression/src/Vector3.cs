/*
 * Three-float vectors with length, dot product, cross product and normalize, plus component-wise +
 * and -. Up is +Y and Forward is -Z.
 */
using System;

namespace Impression
{
    /// <summary>
    /// A three-component vector of floats.
    /// </summary>
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public static readonly Vector3 Zero = new Vector3(0, 0, 0);
        public static readonly Vector3 Up = new Vector3(0, 1, 0);
        public static readonly Vector3 Forward = new Vector3(0, 0, -1);

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Euclidean length; (3, 4, 0) gives 5.
        /// </summary>
        public float Length()
        {
            return (float)Math.Sqrt(X * X + Y * Y + Z * Z);
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        /// <summary>
        /// Cross(Up, Forward) gives (-1, 0, 0), and swapping the arguments flips the sign of the
        /// result.
        /// </summary>
        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        /// <summary>
        /// Divides each component by the length, so the result has length 1; a zero vector divides
        /// 0 by 0 and gives NaN in every component.
        /// </summary>
        public static Vector3 Normalize(Vector3 value)
        {
            float length = value.Length();
            return new Vector3(value.X / length, value.Y / length, value.Z / length);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }
    }
}
