/*
 * Reads a material record that names an effect and supplies values for its parameters, then binds
 * them. Read takes an effect name string and an external effect reference, then two count-prefixed
 * tables: parameter names with boxed values, and parameter names with external texture references.
 * It builds a read-only Material on the graphics device from the content manager's services and
 * hands both tables to SetParameters, which writes each value into the effect parameter of the
 * same name.
 */
using System;
using System.Collections.Generic;
using Impression.Graphics;

namespace Impression.Content
{
    public class EffectMaterialReader : ContentTypeReader<Material>
    {
        public EffectMaterialReader()
        {
        }

        protected override Material Read
            (ContentReader input, Material existingInstance)
        {
            IGraphicsDeviceService gdService = (IGraphicsDeviceService)
                input.ContentManager.Services.GetService(typeof(IGraphicsDeviceService));
            if (gdService == null)
            {
                throw new InvalidOperationException("GraphicsDevice is not found");
            }
            Effect effect = null;
            string effectName = input.ReadString();
            effect = input.ReadExternalReference<Effect>();

            // Read custom parameter values
            int count = input.ReadInt32();
            // A repeated name in either table makes Dictionary.Add throw; the count read before
            // each table only presizes the dictionary and bounds the loop.
            Dictionary<string, object> opaqueData = new Dictionary<string, object>(count);
            for (int i = 0; i < count; i++)
            {
                string key = input.ReadString();
                object value = input.ReadObject<object>();
                opaqueData.Add(key, value);
            }

            // Read parameters mapped to textures
            count = input.ReadInt32();
            Dictionary<string, Texture> textureData = new Dictionary<string, Texture>(count);
            for (int i = 0; i < count; i++)
            {
                string key = input.ReadString();
                Texture2D texture = input.ReadExternalReference<Texture2D>();
                textureData.Add(key, texture);
            }

            // Initialize a new material
            Material result = new Material(gdService.GraphicsDevice, effect) { IsReadOnly = true };
            // Set parameters
            SetParameters(result.Effect, opaqueData, textureData);

            return result;
        }

        /// <summary>
        /// Assigns our custom data to the material parameters.
        /// </summary>
        private void SetParameters(Effect effect,
            Dictionary<string, object> opaqueData, Dictionary<string, Texture> textureData)
        {
            // Assign custom parameters
            foreach (KeyValuePair<string, object> kv in opaqueData)
            {
                // A null lookup result is skipped, so entries naming no parameter of this effect
                // have no effect.
                EffectParameter parameter = effect.Parameters[kv.Key];
                if (parameter != null)
                {
                    // Only float, Vector2, Vector3, Vector4, bool and int values are applied; a
                    // value of any other type leaves the parameter as it was.
                    if (kv.Value is float)
                        parameter.SetValue((float)kv.Value);
                    else if (kv.Value is Vector2)
                        parameter.SetValue((Vector2)kv.Value);
                    else if (kv.Value is Vector3)
                        parameter.SetValue((Vector3)kv.Value);
                    else if (kv.Value is Vector4)
                        parameter.SetValue((Vector4)kv.Value);
                    else if (kv.Value is Boolean)
                        parameter.SetValue((Boolean)kv.Value);
                    else if (kv.Value is Int32)
                        parameter.SetValue((Int32)kv.Value);
                }
            }

            // Assign texture references
            foreach (KeyValuePair<string, Texture> kv in textureData)
            {
                EffectParameter parameter = effect.Parameters[kv.Key];
                if (parameter != null)
                {
                    // Texture entries need no type test, since the table holds only Texture
                    // values.
                    parameter.SetValue(kv.Value);
                }
            }
        }
    }
}
