using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using OpenTK.Graphics.OpenGL;

namespace Impression.Graphics
{
    /// <summary>
    /// A GLSL program. Its code is UTF-8 text: the vertex shader source, a line holding only
    /// "---", then the fragment shader source.
    /// </summary>
    public class Effect
    {
        internal int GLProgramHandle;

        /// <summary>
        /// Compiles and links the code on the device; a failure throws with GL's log. Each active
        /// uniform becomes a parameter, and each sampler among them gets its own texture unit.
        /// </summary>
        public Effect(GraphicsDevice graphicsDevice, byte[] code)
        {
            GraphicsDevice = graphicsDevice;
            string[] sources = Regex.Split(Encoding.UTF8.GetString(code), @"^---\r?\n", RegexOptions.Multiline);
            var parameters = new Dictionary<string, EffectParameter>();

            FrameworkDispatcher.Invoke(delegate
            {
                int vertexShader = CompileShader(ShaderType.VertexShader, sources[0]);
                int fragmentShader = CompileShader(ShaderType.FragmentShader, sources[1]);
                GLProgramHandle = GL.CreateProgram();
                GL.AttachShader(GLProgramHandle, vertexShader);
                GL.AttachShader(GLProgramHandle, fragmentShader);
                GL.LinkProgram(GLProgramHandle);
                // The program keeps what it linked; the shaders go once it lets them go.
                GL.DeleteShader(vertexShader);
                GL.DeleteShader(fragmentShader);

                int status;
                GL.GetProgram(GLProgramHandle, GetProgramParameterName.LinkStatus, out status);
                if (status == 0)
                {
                    throw new InvalidOperationException("Effect does not link: " + GL.GetProgramInfoLog(GLProgramHandle));
                }

                int count;
                int textureUnit = 0;
                GL.GetProgram(GLProgramHandle, GetProgramParameterName.ActiveUniforms, out count);
                for (int i = 0; i < count; i++)
                {
                    int size;
                    ActiveUniformType type;
                    string name = GL.GetActiveUniform(GLProgramHandle, i, out size, out type);
                    bool isSampler = type == ActiveUniformType.Sampler2D || type == ActiveUniformType.SamplerCube;
                    parameters.Add(name, new EffectParameter(this, name, GL.GetUniformLocation(GLProgramHandle, name), isSampler ? textureUnit++ : -1));
                }
            });

            Parameters = new EffectParameterCollection(parameters);
        }

        public GraphicsDevice GraphicsDevice { get; private set; }

        public string Name { get; set; }

        public EffectParameterCollection Parameters { get; private set; }

        private static int CompileShader(ShaderType type, string source)
        {
            int shader = GL.CreateShader(type);
            GL.ShaderSource(shader, source);
            GL.CompileShader(shader);

            int status;
            GL.GetShader(shader, ShaderParameter.CompileStatus, out status);
            if (status == 0)
            {
                throw new InvalidOperationException(type + " does not compile: " + GL.GetShaderInfoLog(shader));
            }
            return shader;
        }
    }
}
