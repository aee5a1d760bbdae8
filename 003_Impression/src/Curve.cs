using System.Collections.Generic;

namespace Impression
{
    /// <summary>
    /// Keys of (position, value) kept in position order. Evaluate interpolates linearly between the
    /// two neighbouring keys and holds the first and last values outside them.
    /// </summary>
    public class Curve
    {
        readonly List<float> _positions = new List<float>();
        readonly List<float> _values = new List<float>();

        /// <summary>
        /// Adds a key; a key at the same position as another goes after it.
        /// </summary>
        public void Add(float position, float value)
        {
            int index = _positions.Count;
            while (index > 0 && _positions[index - 1] > position)
                index--;

            _positions.Insert(index, position);
            _values.Insert(index, value);
        }

        public float Evaluate(float position)
        {
            int count = _positions.Count;
            if (count == 0)
                return 0f;
            if (position <= _positions[0])
                return _values[0];
            if (position >= _positions[count - 1])
                return _values[count - 1];

            int next = 1;
            while (_positions[next] < position)
                next++;

            float start = _positions[next - 1];
            float amount = (position - start) / (_positions[next] - start);
            return _values[next - 1] + (_values[next] - _values[next - 1]) * amount;
        }
    }
}
