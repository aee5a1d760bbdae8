namespace Impression.Graphics
{
    /// <summary>
    /// An effect with the values set on it. A read-only material is shared as loaded and is not
    /// written as data.
    /// </summary>
    public class Material
    {
        private readonly Effect _effect;

        public Material(GraphicsDevice graphicsDevice, Effect effect)
        {
            GraphicsDevice = graphicsDevice;
            _effect = effect;
        }

        public GraphicsDevice GraphicsDevice { get; private set; }

        public Effect Effect
        {
            get { return _effect; }
        }

        public bool IsReadOnly { get; set; }

        public string Name { get; set; }
    }
}
