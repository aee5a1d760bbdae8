using System.Text;

namespace Impression.Graphics
{
    /// <summary>
    /// An effect with a built-in program: a diffuse colour and alpha, multiplied by the diffuse
    /// map when it is enabled. Each property sets the uniform of its name.
    /// </summary>
    public class BasicEffect : Effect
    {
        private static readonly byte[] _code = Encoding.UTF8.GetBytes(
@"#version 120
attribute vec3 Position;
attribute vec2 TextureCoordinate;
varying vec2 texCoord;
void main()
{
    texCoord = TextureCoordinate;
    gl_Position = vec4(Position, 1.0);
}
---
#version 120
uniform sampler2D DiffuseMap;
uniform bool DiffuseMapEnabled;
uniform vec3 DiffuseColor;
uniform float Alpha;
varying vec2 texCoord;
void main()
{
    vec4 color = vec4(DiffuseColor, Alpha);
    if (DiffuseMapEnabled)
        color *= texture2D(DiffuseMap, texCoord);
    gl_FragColor = color;
}
");

        private Texture2D _diffuseMap;

        private bool _diffuseMapEnabled;

        private Color _diffuseColor;

        private float _alpha;

        public BasicEffect(GraphicsDevice graphicsDevice)
            : base(graphicsDevice, _code) { }

        public Texture2D DiffuseMap
        {
            get { return _diffuseMap; }
            set
            {
                _diffuseMap = value;
                Parameters["DiffuseMap"].SetValue(value);
            }
        }

        public bool DiffuseMapEnabled
        {
            get { return _diffuseMapEnabled; }
            set
            {
                _diffuseMapEnabled = value;
                Parameters["DiffuseMapEnabled"].SetValue(value);
            }
        }

        /// <summary>
        /// The red, green and blue of the colour; its alpha is Alpha's part.
        /// </summary>
        public Color DiffuseColor
        {
            get { return _diffuseColor; }
            set
            {
                _diffuseColor = value;
                Parameters["DiffuseColor"].SetValue(new Vector3(value.R / 255f, value.G / 255f, value.B / 255f));
            }
        }

        public float Alpha
        {
            get { return _alpha; }
            set
            {
                _alpha = value;
                Parameters["Alpha"].SetValue(value);
            }
        }
    }
}
