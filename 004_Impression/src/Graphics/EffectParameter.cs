using System;
using OpenTK.Graphics.OpenGL;

namespace Impression.Graphics
{
    /// <summary>
    /// One uniform of an effect's program. SetValue makes the program current and sets the
    /// uniform at once.
    /// </summary>
    public class EffectParameter
    {
        private readonly Effect _effect;

        private readonly int _location;

        /// <summary>
        /// The texture unit of a sampler uniform, or -1.
        /// </summary>
        private readonly int _textureUnit;

        internal EffectParameter(Effect effect, string name, int location, int textureUnit)
        {
            _effect = effect;
            Name = name;
            _location = location;
            _textureUnit = textureUnit;
        }

        public string Name { get; private set; }

        public void SetValue(float value)
        {
            Set(() => GL.Uniform1(_location, value));
        }

        public void SetValue(Vector2 value)
        {
            Set(() => GL.Uniform2(_location, value.X, value.Y));
        }

        public void SetValue(Vector3 value)
        {
            Set(() => GL.Uniform3(_location, value.X, value.Y, value.Z));
        }

        public void SetValue(Vector4 value)
        {
            Set(() => GL.Uniform4(_location, value.X, value.Y, value.Z, value.W));
        }

        public void SetValue(bool value)
        {
            Set(() => GL.Uniform1(_location, value ? 1 : 0));
        }

        public void SetValue(int value)
        {
            Set(() => GL.Uniform1(_location, value));
        }

        /// <summary>
        /// Binds the texture to the sampler's texture unit and points the sampler at that unit.
        /// </summary>
        public void SetValue(Texture value)
        {
            Set(delegate
            {
                GL.Uniform1(_location, _textureUnit);
                GL.ActiveTexture(TextureUnit.Texture0 + _textureUnit);
                GL.BindTexture(value.GLTextureTarget, value.GLTextureHandle);
            });
        }

        private void Set(Action setUniform)
        {
            FrameworkDispatcher.Invoke(delegate
            {
                GL.UseProgram(_effect.GLProgramHandle);
                setUniform();
            });
        }
    }
}
