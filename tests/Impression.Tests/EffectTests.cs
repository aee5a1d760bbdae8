/*
 * Tests effects and materials. Code holds a vertex shader and a fragment shader separated by a
 * "---" line. The writer helpers create asset files for the effect, the textures and the
 * materials, and Uniform and SamplerTexture read program state back through GL to check what
 * loading a material set. Materials refer to their effect and textures by asset name, so those
 * assets are written beside them.
 */
using System;
using System.IO;
using System.Text;
using Impression.Graphics;
using OpenTK.Graphics.OpenGL;
using Xunit;

namespace Impression.Tests
{
    public class EffectTests
    {
        /// <summary>
        /// Each uniform feeds the output, so the linker cannot drop it as inactive. That keeps a
        /// location for every name the material sets.
        /// </summary>
        internal const string Code = @"#version 120
attribute vec3 Position;
uniform float Scale;
uniform vec2 Offset;
void main()
{
    gl_Position = vec4(Position * Scale + vec3(Offset, 0.0), 1.0);
}
---
#version 120
uniform vec3 Tint;
uniform vec4 Shade;
uniform bool Enabled;
uniform int Mode;
uniform sampler2D Map0;
uniform sampler2D Map1;
void main()
{
    vec4 color = Shade * vec4(Tint, 1.0) * float(Mode);
    if (Enabled)
        color *= texture2D(Map0, vec2(0.5)) * texture2D(Map1, vec2(0.5));
    gl_FragColor = color;
}
";

        /// <summary>
        /// A one-level Color texture of width by 1 pixels.
        /// </summary>
        internal static string WriteTexture(string name, int width)
        {
            return ContentTests.WriteAsset(name, typeof(Texture2D), w =>
            {
                // Width × 4 bytes follow, four per Color pixel, all zero.
                w.Write(0);
                w.Write(width);
                w.Write(1);
                w.Write(1);
                w.Write(width * 4);
                w.Write(new byte[width * 4]);
            });
        }

        internal static string WriteEffect(string name)
        {
            byte[] code = Encoding.UTF8.GetBytes(Code);
            return ContentTests.WriteAsset(name, typeof(Effect), w =>
            {
                // A length prefix, then the UTF-8 bytes of the shader source.
                w.Write(code.Length);
                w.Write(code);
            });
        }

        /// <summary>
        /// An effect material on "effect": six values, one for no parameter, two textures and one
        /// for no parameter.
        /// </summary>
        internal static string WriteEffectMaterial(string name)
        {
            // The effect and both textures are written as assets of their own; the material names
            // them.
            WriteEffect("effect");
            WriteTexture("texture1", 1);
            WriteTexture("texture2", 2);
            return ContentTests.WriteAsset(name, typeof(Material), w =>
            {
                w.Write("effect");
                w.Write("effect");
                w.Write(7);
                // Each value is a parameter name, a type name, then as many components as the type
                // has; for example, Vector2 takes two floats. "Unknown" and "NoMap" match no
                // uniform in the program.
                w.Write("Scale"); w.Write("System.Single"); w.Write(2f);
                w.Write("Offset"); w.Write("Impression.Vector2"); w.Write(3f); w.Write(4f);
                w.Write("Tint"); w.Write("Impression.Vector3"); w.Write(5f); w.Write(6f); w.Write(7f);
                w.Write("Shade"); w.Write("Impression.Vector4"); w.Write(8f); w.Write(9f); w.Write(10f); w.Write(11f);
                w.Write("Enabled"); w.Write("System.Boolean"); w.Write(true);
                w.Write("Mode"); w.Write("System.Int32"); w.Write(12);
                w.Write("Unknown"); w.Write("System.Single"); w.Write(13f);
                w.Write(3);
                w.Write("Map0"); w.Write("texture1");
                w.Write("Map1"); w.Write("texture2");
                w.Write("NoMap"); w.Write("texture1");
            });
        }

        static float[] Uniform(Effect effect, string name, int count)
        {
            var values = new float[count];
            // Reads the uniform back as floats, so the bool Enabled reads 1 and the int Mode reads
            // 12.
            GL.GetUniform(effect.GLProgramHandle, GL.GetUniformLocation(effect.GLProgramHandle, name), values);
            return values;
        }

        /// <summary>
        /// The texture bound on the texture unit that the sampler names.
        /// </summary>
        static int SamplerTexture(Effect effect, string name)
        {
            int unit, texture;
            // A sampler uniform holds a texture unit index. Making that unit active and reading
            // its 2D binding gives the texture, and the unit stays active afterwards.
            GL.GetUniform(effect.GLProgramHandle, GL.GetUniformLocation(effect.GLProgramHandle, name), out unit);
            GL.ActiveTexture(TextureUnit.Texture0 + unit);
            GL.GetInteger(GetPName.TextureBinding2D, out texture);
            return texture;
        }

        [Fact]
        public void LoadsEffectWithItsParameters()
        {
            Game game;
            BufferTests.NewDevice(out game, WriteEffect("effect"));

            var effect = game.Content.Load<Effect>("effect");

            Assert.Equal("effect", effect.Name);
            Assert.Equal("Scale", effect.Parameters["Scale"].Name);
            Assert.Equal("Map1", effect.Parameters["Map1"].Name);
            // The Parameters indexer returns null for a name the program lacks.
            Assert.Null(effect.Parameters["Unknown"]);
        }

        [Fact]
        public void EffectThatDoesNotBuildThrowsWithGLsLog()
        {
            Game game;
            GraphicsDevice device = BufferTests.NewDevice(out game);

            // Removing the "=" breaks the vertex shader's syntax, so compiling fails. Renaming the
            // vertex main leaves that stage without a main, so linking fails.
            var notCompiled = Assert.Throws<InvalidOperationException>(() => new Effect(device, Encoding.UTF8.GetBytes(Code.Replace("gl_Position =", "gl_Position"))));
            var notLinked = Assert.Throws<InvalidOperationException>(() => new Effect(device, Encoding.UTF8.GetBytes(Code.Replace("void main()\n{\n    gl_Position", "void other()\n{\n    gl_Position"))));

            // Only checks that GL's log text, carried in the message, mentions "error" and "main".
            Assert.Contains("error", notCompiled.Message);
            Assert.Contains("main", notLinked.Message);
        }

        [Fact]
        public void EffectMaterialSetsItsValuesOnTheProgram()
        {
            Game game;
            BufferTests.NewDevice(out game, WriteEffectMaterial("material"));

            var material = game.Content.Load<Material>("material");

            Effect effect = material.Effect;
            // The material's effect is the very instance cached under "effect".
            Assert.Same(game.Content.Load<Effect>("effect"), effect);
            Assert.True(material.IsReadOnly);
            Assert.Equal(new[] { 2f }, Uniform(effect, "Scale", 1));
            Assert.Equal(new[] { 3f, 4f }, Uniform(effect, "Offset", 2));
            Assert.Equal(new[] { 5f, 6f, 7f }, Uniform(effect, "Tint", 3));
            Assert.Equal(new[] { 8f, 9f, 10f, 11f }, Uniform(effect, "Shade", 4));
            Assert.Equal(new[] { 1f }, Uniform(effect, "Enabled", 1));
            Assert.Equal(new[] { 12f }, Uniform(effect, "Mode", 1));
            Assert.Equal(game.Content.Load<Texture2D>("texture1").GLTextureHandle, SamplerTexture(effect, "Map0"));
            Assert.Equal(game.Content.Load<Texture2D>("texture2").GLTextureHandle, SamplerTexture(effect, "Map1"));
        }

        static void WriteBasicMaterial(BinaryWriter w, bool withMap)
        {
            w.Write(withMap);
            if (withMap)
                w.Write("texture1");
            // Colour bytes 51, 102, 204, 255 are 0.2, 0.4, 0.8 and 1.0 after dividing by 255. Of
            // the two floats after the 8 zero bytes, the second, 0.5, is the Alpha checked below.
            w.Write(new byte[] { 51, 102, 204, 255 });
            w.Write(new byte[8]);
            w.Write(0.25f);
            w.Write(0.5f);
        }

        [Fact]
        public void BasicMaterialSetsTheDiffuseMapOnlyWhenItsFlagSays()
        {
            WriteTexture("texture1", 1);
            ContentTests.WriteAsset("mapped", typeof(BasicMaterial), w => WriteBasicMaterial(w, true));
            Game game;
            BufferTests.NewDevice(out game, ContentTests.WriteAsset("plain", typeof(BasicMaterial), w => WriteBasicMaterial(w, false)));

            var mapped = (BasicEffect)game.Content.Load<BasicMaterial>("mapped").Effect;
            // The material loads as Material as well as BasicMaterial; in both cases its Effect is
            // a BasicEffect.
            var plain = (BasicEffect)game.Content.Load<Material>("plain").Effect;

            Assert.Same(game.Content.Load<Texture2D>("texture1"), mapped.DiffuseMap);
            Assert.True(mapped.DiffuseMapEnabled);
            Assert.Equal(mapped.DiffuseMap.GLTextureHandle, SamplerTexture(mapped, "DiffuseMap"));
            Assert.Equal(new[] { 1f }, Uniform(mapped, "DiffuseMapEnabled", 1));
            Assert.Null(plain.DiffuseMap);
            Assert.False(plain.DiffuseMapEnabled);
            // With the flag false, no map is set and the DiffuseMapEnabled uniform reads 0.
            Assert.Equal(new[] { 0f }, Uniform(plain, "DiffuseMapEnabled", 1));
            Assert.Equal(new Color(0.2f, 0.4f, 0.8f, 1f), plain.DiffuseColor);
            Assert.Equal(new[] { 0.2f, 0.4f, 0.8f }, Uniform(plain, "DiffuseColor", 3));
            Assert.Equal(0.5f, plain.Alpha);
            Assert.Equal(new[] { 0.5f }, Uniform(plain, "Alpha", 1));
        }
    }
}
