using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using OpenTK.Graphics.OpenGL;

namespace Impression.Graphics
{
	/// <summary>
	/// A cube-mapped texture.
	/// </summary>
	public class TextureCube : Texture
	{
		/// <summary>
		/// SetData arguments for each face, in the order they were made, replayed after a device
		/// reset. Empty until the first SetData, which then adds a list for all six faces.
		/// </summary>
		private Dictionary<CubeMapFace, List<Texture2DData>> _texture2DDataCollection = new Dictionary<CubeMapFace, List<Texture2DData>>();

		internal int _size;

		private PixelInternalFormat _glInternalFormat;

		private PixelFormat _glPixelFormat;

		private PixelType _glPixelType;

		/// <summary>
		/// Indicates the length, in pixel, of each cube map face.
		/// </summary>
		public int Size
		{
			get { return _size; }
		}

		/// <summary>
		/// Create a new empty cube map texture.
		/// </summary>
		/// <param name="graphicsDevice"></param>
		/// <param name="size"></param>
		/// <param name="isMipMap"></param>
		/// <param name="format"></param>
		public TextureCube(GraphicsDevice graphicsDevice, int size, bool isMipMap, SurfaceFormat format)
			: this(graphicsDevice, size, isMipMap, format, false) { }

		internal TextureCube(GraphicsDevice graphicsDevice, int size, bool isMipMap, SurfaceFormat format, bool isRenderTarget)
			: base(graphicsDevice)
		{
			_size = size;
			SurfaceFormat = format;
			LevelCount = 1;
			if (isMipMap)
			{
				// Negative sizes count as 0. A size of 64 halves six times, giving 7 levels.
				int i = Math.Max(_size, 0);
				while (i > 1)
				{
					i /= 2;
					LevelCount++;
				}
			}
			GenerateEmpty();
		}

		/// <summary>
		/// Allocates level 0 of all six faces without data, and leaves the previously bound cube
		/// map bound afterwards.
		/// </summary>
		private void GenerateEmpty()
		{
			FrameworkDispatcher.Invoke(delegate
			{
				bool flag = LevelCount > 1;
				GLTextureTarget = TextureTarget.TextureCubeMap;

				int currentTexture = GraphicsExtensions.GetGLBoundTextureCube();
				Generate();
				GraphicsExtensions.GetGLSurfaceFormat(SurfaceFormat, out _glInternalFormat, out _glPixelFormat, out _glPixelType);
				for (int i = 0; i < 6; i++)
				{
					TextureTarget cubeFaceGLTarget = GraphicsExtensions.GetGLCubeFace((CubeMapFace)i);
					if (_glPixelFormat == (PixelFormat)All.CompressedTextureFormats)
					{
						int imageSize = 0;
						switch (SurfaceFormat)
						{
							case SurfaceFormat.Dxt1:
							case SurfaceFormat.Dxt3:
							case SurfaceFormat.Dxt5:
							case SurfaceFormat.Etc1:
							case SurfaceFormat.Dxt1a:
								// Faces are square: a 10-pixel side needs 3x3 = 9 blocks times the
								// per-block size.
								imageSize = ((Size + 3) / 4) * ((Size + 3) / 4) * GraphicsExtensions.GetTypeSize(SurfaceFormat);
								break;
							case SurfaceFormat.Pvrtc2Bpp:
							case SurfaceFormat.PvrtcAlpha2Bpp:
								// Two bits per pixel: a 64-pixel face takes 1024 bytes.
								imageSize = (Size * Size * 2) / 8;
								break;
							case SurfaceFormat.Pvrtc4Bpp:
							case SurfaceFormat.PvrtcAlpha4Bpp:
								imageSize = (Size * Size * 4) / 8;
								break;
							default:
								throw new NotSupportedException();
						}
						GL.CompressedTexImage2D(cubeFaceGLTarget, 0, _glInternalFormat, Size, Size, 0, imageSize, IntPtr.Zero);
					}
					else
					{
						GL.TexImage2D(cubeFaceGLTarget, 0, _glInternalFormat, Size, Size, 0, _glPixelFormat, _glPixelType, IntPtr.Zero);
					}
				}
				// With more than one level, GL is asked to generate the mip chain automatically.
				if (flag)
				{
					GL.TexParameter(TextureTarget.TextureCubeMap, TextureParameterName.GenerateMipmap, 1);
				}
				GL.BindTexture(TextureTarget.TextureCubeMap, currentTexture);
			});
		}

		/// <summary>
		/// Creates the handle and sampling state only once. Both wrap axes get one fixed mode
		/// regardless of size, unlike Texture2D.
		/// </summary>
		private void Generate()
		{
			if (GLTextureHandle < 0)
			{
				bool flag = LevelCount > 1;
				GL.GenTextures(1, out GLTextureHandle);
				GL.BindTexture(TextureTarget.TextureCubeMap, GLTextureHandle);
				GL.TexParameter(TextureTarget.TextureCubeMap, TextureParameterName.TextureMinFilter, (!flag) ? 9729 : 9987);
				GL.TexParameter(TextureTarget.TextureCubeMap, TextureParameterName.TextureMagFilter, 9729);
				GL.TexParameter(TextureTarget.TextureCubeMap, TextureParameterName.TextureWrapS, 33071);
				GL.TexParameter(TextureTarget.TextureCubeMap, TextureParameterName.TextureWrapT, 33071);
			}
		}

		protected override void OnGraphicsDeviceResetting()
		{
			base.OnGraphicsDeviceResetting();
			// Every face gets empty storage as at creation. Once any face has been set, all six
			// lists exist, so the indexer cannot miss, and each face replays its own uploads in
			// order.
			GenerateEmpty();
			if (_texture2DDataCollection.Count > 0)
			{
				for (int num = 0; num < 6; num++)
				{
					foreach (Texture2DData texture2DData in _texture2DDataCollection[(CubeMapFace)num])
					{
						SetDataInternal((CubeMapFace)num, texture2DData.StartBytes, texture2DData.Level, texture2DData.Data, texture2DData.DataLength, texture2DData.X, texture2DData.Y, texture2DData.W, texture2DData.H, texture2DData.UseRegion, texture2DData.StartIndex, texture2DData.ElementCount);
					}
				}
			}
		}

		private void SetDataInternal(CubeMapFace face, int startBytes, int level, object data, int dataLength, int x, int y, int w, int h, bool useRegion, int startIndex, int elementCount)
		{
			FrameworkDispatcher.Invoke(delegate
			{
				// Pinned for the duration of the GL calls. startBytes skips the elements before
				// startIndex.
				GCHandle gCHandle = GCHandle.Alloc(data, GCHandleType.Pinned);
				IntPtr data2 = (IntPtr)(gCHandle.AddrOfPinnedObject().ToInt64() + startBytes);
				int currentTexture = GraphicsExtensions.GetGLBoundTextureCube();
				Generate();
				GL.BindTexture(TextureTarget.TextureCubeMap, GLTextureHandle);
				TextureTarget cubeFaceGLTarget = GraphicsExtensions.GetGLCubeFace(face);
				if (_glPixelFormat == (PixelFormat)All.CompressedTextureFormats)
				{
					if (useRegion)
					{
						GL.CompressedTexSubImage2D(cubeFaceGLTarget, level, x, y, w, h, (PixelFormat)_glInternalFormat, dataLength - startBytes, data2);
					}
					else
					{
						GL.CompressedTexImage2D(cubeFaceGLTarget, level, _glInternalFormat, w, h, 0, dataLength - startBytes, data2);
					}
				}
				else
				{
					// Unpack alignment follows the format's element size during the upload and is
					// set back to 4 afterwards.
					GL.PixelStore(PixelStoreParameter.UnpackAlignment, GraphicsExtensions.GetTypeSize(SurfaceFormat));
					if (useRegion)
					{
						GL.TexSubImage2D(cubeFaceGLTarget, level, x, y, w, h, _glPixelFormat, _glPixelType, data2);
					}
					else
					{
						GL.TexImage2D(cubeFaceGLTarget, level, _glInternalFormat, w, h, 0, _glPixelFormat, _glPixelType, data2);
					}
					GL.PixelStore(PixelStoreParameter.UnpackAlignment, 4);
				}
				GL.BindTexture(TextureTarget.TextureCubeMap, currentTexture);
				gCHandle.Free();
				GL.Finish();
			});
		}

		/// <summary>
		/// Fill the texture with data
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="face"></param>
		/// <param name="data"></param>
		public void SetData<T>(CubeMapFace face, T[] data) where T : struct
		{
			SetData(face, 0, null, data, 0, data.Length);
		}

		/// <summary>
		/// Fill the texture with data
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="face"></param>
		/// <param name="data"></param>
		/// <param name="startIndex"></param>
		/// <param name="elementCount"></param>
		public void SetData<T>(CubeMapFace face, T[] data, int startIndex, int elementCount) where T : struct
		{
			SetData(face, 0, null, data, startIndex, elementCount);
		}

		/// <summary>
		/// Fill the texture with data
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="face"></param>
		/// <param name="level"></param>
		/// <param name="bounds"></param>
		/// <param name="data"></param>
		/// <param name="startIndex"></param>
		/// <param name="elementCount"></param>
		public void SetData<T>(CubeMapFace face, int level, Rectangle? bounds, T[] data, int startIndex, int elementCount) where T : struct
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			int typeSize = Marshal.SizeOf(typeof(T));
			int num = startIndex * typeSize;
			int num2;
			int num3;
			int num4;
			int num5;
			if (bounds.HasValue)
			{
				num2 = bounds.Value.X;
				num3 = bounds.Value.Y;
				num4 = bounds.Value.Width;
				num5 = bounds.Value.Height;
			}
			else
			{
				num2 = 0;
				num3 = 0;
				// Faces are square, so both sides come from Size: 64 at level 2 gives 16, and a
				// side never drops below 1.
				num4 = Math.Max(Size >> level, 1);
				num5 = Math.Max(Size >> level, 1);
				// DXT sides above 4 round up to a multiple of 4. Sides of 4 or less are kept.
				if (SurfaceFormat == SurfaceFormat.Dxt1 || SurfaceFormat == SurfaceFormat.Dxt1a || SurfaceFormat == SurfaceFormat.Dxt3 || SurfaceFormat == SurfaceFormat.Dxt5)
				{
					if (num4 > 4)
					{
						num4 = num4 + 3 & -4;
					}
					if (num5 > 4)
					{
						num5 = num5 + 3 & -4;
					}
				}
			}
			// The data's length in bytes, as startBytes is.
			SetDataInternal(face, num, level, data, data.Length * typeSize, num2, num3, num4, num5, bounds.HasValue, startIndex, elementCount);
			// The first upload to any face creates empty lists for all six, so the reset path
			// can index every face.
			if (_texture2DDataCollection.Count <= 0)
			{
				for (int i = 0; i < 6; i++)
				{
					_texture2DDataCollection.Add((CubeMapFace)i, new List<Texture2DData>());
				}
			}
			// A whole level writes over every earlier upload to it, a region over the same region.
			List<Texture2DData> uploads = _texture2DDataCollection[face];
			uploads.RemoveAll(d => d.Level == level && (!bounds.HasValue || d.UseRegion && d.X == num2 && d.Y == num3 && d.W == num4 && d.H == num5));
			Texture2DData value = new Texture2DData();
			value.StartBytes = num;
			value.Level = level;
			// Held by reference, so later edits to the array are what a reset replays.
			value.Data = data;
			value.DataLength = data.Length * typeSize;
			value.X = num2;
			value.Y = num3;
			value.W = num4;
			value.H = num5;
			value.UseRegion = bounds.HasValue;
			value.StartIndex = startIndex;
			value.ElementCount = elementCount;
			uploads.Add(value);
		}

		public void GetData<T>(CubeMapFace face, T[] data) where T : struct
		{
			GetData(face, 0, null, data, 0, data.Length);
		}

		public void GetData<T>(CubeMapFace face, T[] data, int startIndex, int elementCount) where T : struct
		{
			GetData(face, 0, null, data, startIndex, elementCount);
		}

		public void GetData<T>(CubeMapFace face, int level, Rectangle? bounds, T[] data, int startIndex, int elementCount) where T : struct
		{
			GraphicsExtensions.CheckArrayBounds(data, startIndex, elementCount);
			FrameworkDispatcher.Invoke(delegate
			{
				TextureTarget gLCubeFace = GraphicsExtensions.GetGLCubeFace(face);
				int currentTexture = GraphicsExtensions.GetGLBoundTextureCube();
				GL.BindTexture(TextureTarget.TextureCubeMap, GLTextureHandle);
				if (_glPixelFormat == (PixelFormat)All.CompressedTextureFormats)
				{
					throw new NotImplementedException();
				}
				if (bounds.HasValue)
				{
					// Reads the whole face at this level into a buffer of its own size and copies
					// the bounded rectangle out row by row, with a stride of bounds.Width, into
					// data from startIndex on.
					int levelSize = Math.Max(Size >> level, 1);
					T[] array = new T[levelSize * levelSize];
					GL.GetTexImage(gLCubeFace, level, _glPixelFormat, _glPixelType, array);
					int num = 0;
					int num2 = 0;
					for (int i = bounds.Value.Y; i < bounds.Value.Y + bounds.Value.Height; i++)
					{
						for (int j = bounds.Value.X; j < bounds.Value.X + bounds.Value.Width; j++)
						{
							data[startIndex + num * bounds.Value.Width + num2] = array[i * levelSize + j];
							num2++;
						}
						num++;
						num2 = 0;
					}
				}
				else
				{
					// Reads the whole face at this level into a buffer of its own byte size and
					// copies up to elementCount elements of it into data from startIndex on.
					int levelSize = Math.Max(Size >> level, 1);
					int typeSize = Marshal.SizeOf(typeof(T));
					T[] array = new T[(levelSize * levelSize * GraphicsExtensions.GetTypeSize(SurfaceFormat) + typeSize - 1) / typeSize];
					GL.GetTexImage(gLCubeFace, level, _glPixelFormat, _glPixelType, array);
					Array.Copy(array, 0, data, startIndex, Math.Min(elementCount, array.Length));
				}
				GL.BindTexture(TextureTarget.TextureCubeMap, currentTexture);
			});
		}

		private struct Texture2DData
		{
			public int StartBytes;
			public int Level;
			public int X;
			public int Y;
			public int W;
			public int H;
			public bool UseRegion;
			public object Data;
			public int DataLength;
			public int StartIndex;
			public int ElementCount;
		}
	}
}
