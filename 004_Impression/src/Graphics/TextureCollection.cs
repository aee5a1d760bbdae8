/*
 * Holds one texture per sampler slot and binds only changed slots to GL texture units, with one
 * bit per slot in _dirty. The indexer sets a slot's bit when its texture changes. Apply walks the
 * set bits, unbinds a unit's old target when it is emptied or changes target, binds the new
 * texture, and finally clears the mask.
 */
using OpenTK.Graphics.OpenGL;

namespace Impression.Graphics
{
	public sealed class TextureCollection
	{
		private readonly Texture[] _textures;

		private int _dirty;

		private readonly TextureTarget[] _glTextureTargets;

		public Texture this[int index]
		{
			get
			{
				return _textures[index];
			}
			set
			{
				if (_textures[index] != value)
				{
					_textures[index] = value;
					_dirty |= 1 << index;
				}
			}
		}

		internal TextureCollection(int max)
		{
			_textures = new Texture[max];
			// int.MaxValue sets bits 0 to 30, so those slots are all applied on the first Apply.
			_dirty = int.MaxValue;
			_glTextureTargets = new TextureTarget[max];
		}

		internal void Clear()
		{
			for (int i = 0; i < _textures.Length; i++)
			{
				_textures[i] = null;
				_glTextureTargets[i] = default(TextureTarget);
			}
			_dirty = int.MaxValue;
		}

		internal void Reset()
		{
			_dirty = int.MaxValue;
		}

		internal void Apply(GraphicsDevice graphicsDevice)
		{
			if (_dirty == 0)
			{
				return;
			}
			for (int i = 0; i < _textures.Length; i++)
			{
				int num = 1 << i;
				if ((_dirty & num) == 0)
				{
					continue;
				}
				Texture texture = _textures[i];
				// A zero target means this unit has had nothing bound by Apply yet, so there is
				// nothing to unbind.
				if (_glTextureTargets[i] != 0)
				{
					if (texture == null || _glTextureTargets[i] != texture.GLTextureTarget)
					{
						GL.ActiveTexture(TextureUnit.Texture0 + i);
						GL.BindTexture(_glTextureTargets[i], 0);
					}
				}
				if (texture != null)
				{
					GL.ActiveTexture(TextureUnit.Texture0 + i);
					_glTextureTargets[i] = texture.GLTextureTarget;
					GL.BindTexture(texture.GLTextureTarget, texture.GLTextureHandle);
				}
				_dirty &= ~num;
				if (_dirty == 0)
				{
					break;
				}
			}
			_dirty = 0;
		}
	}
}
