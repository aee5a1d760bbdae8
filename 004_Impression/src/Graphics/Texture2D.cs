using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Impression.Content;
using OpenTK.Graphics.OpenGL;

namespace Impression.Graphics
{
	/// <summary>
	/// A two-dimensional texture
	/// </summary>
	public class Texture2D : Texture
	{
		private int _width;

		private int _height;

		private PixelInternalFormat _glInternalFormat;

		private PixelFormat _glPixelFormat;

		private PixelType _glPixelType;

		/// <summary>
		/// Arguments of the SetData calls, in the order they were made, replayed after a device
		/// reset. A call drops the earlier ones that it writes over entirely.
		/// </summary>
		private List<Texture2DData> _texture2DData = new List<Texture2DData>();

		/// <summary>
		/// Width of the texture in pixels
		/// </summary>
		public int Width
		{
			get { return _width; }
		}

		/// <summary>
		/// Height of the texture in pixels
		/// </summary>
		public int Height
		{
			get { return _height; }
		}

		/// <summary>
		/// Rectangular size of the texture
		/// </summary>
		public Rectangle Bounds
		{
			get { return new Rectangle(0, 0, _width, _height); }
		}

		/// <summary>
		/// Create a new, empty RGBA 2D texture
		/// </summary>
		/// <param name="graphicsDevice"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
			: this(graphicsDevice, width, height, false, SurfaceFormat.Color) { }

		/// <summary>
		/// Create a new, empty texture with a given size and pixel color
		/// format
		/// </summary>
		/// <param name="graphicsDevice"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="isMipMap"></param>
		/// <param name="surfaceFormat"></param>
		public Texture2D(GraphicsDevice graphicsDevice, int width, int height, bool isMipMap, SurfaceFormat surfaceFormat)
			: this(graphicsDevice, width, height, isMipMap, surfaceFormat, false) { }

		internal Texture2D(GraphicsDevice graphicsDevice, int width, int height, bool isMipMap, SurfaceFormat surfaceFormat, bool isRenderTarget)
			: base(graphicsDevice)
		{
			_width = width;
			_height = height;
			SurfaceFormat = surfaceFormat;
			// Level count is one plus the number of halvings of the larger side down to 1. For
			// 256x100, 256 halves eight times, giving 9 levels; a 100-pixel side would give 7.
			LevelCount = 1;
			if (isMipMap)
			{
				int num = Math.Max(_width, _height);
				while (num > 1)
				{
					num /= 2;
					LevelCount++;
				}
			}
			GenerateEmpty();
		}

		/// <summary>
		/// Allocates level 0 storage with no pixel data, and leaves the previously bound 2D texture
		/// bound afterwards.
		/// </summary>
		private void GenerateEmpty()
		{
			FrameworkDispatcher.Invoke(delegate
			{
				GLTextureTarget = TextureTarget.Texture2D;

				int currentTexture = GraphicsExtensions.GetGLBoundTexture2D();
				Generate();
				GraphicsExtensions.GetGLSurfaceFormat(SurfaceFormat, out _glInternalFormat, out _glPixelFormat, out _glPixelType);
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
							// Block formats store 4x4 pixel blocks, so each side rounds up to
							// whole blocks: a 10x6 texture needs 3x2 = 6 blocks times the
							// per-block size.
							imageSize = ((Width + 3) / 4) * ((Height + 3) / 4) * GraphicsExtensions.GetTypeSize(SurfaceFormat);
							break;
						case SurfaceFormat.Pvrtc2Bpp:
						case SurfaceFormat.PvrtcAlpha2Bpp:
							// Two bits per pixel: a 64x64 texture takes 64*64*2/8 = 1024 bytes.
							imageSize = (Width * Height * 2) / 8;
							break;
						case SurfaceFormat.Pvrtc4Bpp:
						case SurfaceFormat.PvrtcAlpha4Bpp:
							// Four bits per pixel: a 64x64 texture takes 2048 bytes.
							imageSize = (Width * Height * 4) / 8;
							break;
						default:
							throw new NotSupportedException();
					}
					GL.CompressedTexImage2D(TextureTarget.Texture2D, 0, _glInternalFormat, Width, Height, 0, imageSize, IntPtr.Zero);
				}
				else
				{
					GL.TexImage2D(TextureTarget.Texture2D, 0, _glInternalFormat, Width, Height, 0, _glPixelFormat, _glPixelType, IntPtr.Zero);
				}
				GL.BindTexture(TextureTarget.Texture2D, currentTexture);
			});
		}

		/// <summary>
		/// Creates the GL texture and sets its sampling state only while no handle exists. Later
		/// calls leave the handle and its parameters untouched.
		/// </summary>
		private void Generate()
		{
			if (GLTextureHandle < 0)
			{
				GL.GenTextures(1, out GLTextureHandle);

				TextureWrapMode textureWrapMode = TextureWrapMode.Repeat;
				// x & (x - 1) is zero only for powers of two and zero, so any other side switches
				// both axes to clamping. Width 100 gives 100 & 99 = 96.
				if ((Width & (Width - 1)) != 0 || (Height & (Height - 1)) != 0)
				{
					textureWrapMode = TextureWrapMode.ClampToEdge;
				}
				GL.BindTexture(TextureTarget.Texture2D, GLTextureHandle);
				// A texture with more than one level gets a different minifying filter from a
				// single-level one.
				GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, LevelCount <= 1 ? 9729 : 9987);
				GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, 9729);
				GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)textureWrapMode);
				GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)textureWrapMode);
			}
		}

		/// <summary>
		/// Allocates empty storage as at creation, then replays every recorded upload in order, so
		/// regions written by SetData are restored too.
		/// </summary>
		protected override void OnGraphicsDeviceResetting()
		{
			base.OnGraphicsDeviceResetting();
			GenerateEmpty();
			foreach (Texture2DData texture2DData in _texture2DData)
			{
				SetDataInternal(texture2DData.StartBytes, texture2DData.Level, texture2DData.Data, texture2DData.DataLength, texture2DData.X, texture2DData.Y, texture2DData.W, texture2DData.H, texture2DData.UseRegion, texture2DData.StartIndex, texture2DData.ElementCount);
			}
		}

		private void SetDataInternal(int startBytes, int level, object data, int dataLength, int x, int y, int w, int h, bool useRegion, int startIndex, int elementCount)
		{
			FrameworkDispatcher.Invoke(delegate
			{
				// Pinning keeps the managed array at a fixed address while GL reads it. startBytes
				// skips the elements before startIndex.
				GCHandle gCHandle = GCHandle.Alloc(data, GCHandleType.Pinned);
				IntPtr data2 = (IntPtr)(gCHandle.AddrOfPinnedObject().ToInt64() + startBytes);
				int currentTexture = GraphicsExtensions.GetGLBoundTexture2D();
				Generate();
				GL.BindTexture(TextureTarget.Texture2D, GLTextureHandle);
				if (_glPixelFormat == (PixelFormat)All.CompressedTextureFormats)
				{
					if (useRegion)
					{
						GL.CompressedTexSubImage2D(TextureTarget.Texture2D, level, x, y, w, h, (PixelFormat)_glInternalFormat, dataLength - startBytes, data2);
					}
					else
					{
						GL.CompressedTexImage2D(TextureTarget.Texture2D, level, _glInternalFormat, w, h, 0, dataLength - startBytes, data2);
					}
				}
				else
				{
					// Row unpacking is aligned to the format's element size for this upload, then
					// set back to 4 for later GL calls.
					GL.PixelStore(PixelStoreParameter.UnpackAlignment, GraphicsExtensions.GetTypeSize(SurfaceFormat));
					if (useRegion)
					{
						GL.TexSubImage2D(TextureTarget.Texture2D, level, x, y, w, h, _glPixelFormat, _glPixelType, data2);
					}
					else
					{
						GL.TexImage2D(TextureTarget.Texture2D, level, _glInternalFormat, w, h, 0, _glPixelFormat, _glPixelType, data2);
					}
					GL.PixelStore(PixelStoreParameter.UnpackAlignment, 4);
				}
				GL.BindTexture(TextureTarget.Texture2D, currentTexture);
				gCHandle.Free();
				// Blocks until GL has finished the queued commands before returning.
				GL.Finish();
			});
		}

		/// <summary>
		/// Fill the texture with data
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="data"></param>
		public void SetData<T>(T[] data) where T : struct
		{
			SetData(0, null, data, 0, data.Length);
		}

		/// <summary>
		/// Fill the texture with data
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="data"></param>
		/// <param name="startIndex"></param>
		/// <param name="elementCount"></param>
		public void SetData<T>(T[] data, int startIndex, int elementCount) where T : struct
		{
			SetData(0, null, data, startIndex, elementCount);
		}

		/// <summary>
		/// Fill the texture with data
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="level"></param>
		/// <param name="bounds"></param>
		/// <param name="data"></param>
		/// <param name="startIndex"></param>
		/// <param name="elementCount"></param>
		public void SetData<T>(int level, Rectangle? bounds, T[] data, int startIndex, int elementCount) where T : struct
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			// Byte offset of the first element: startIndex 16 with a 4-byte int element gives 64.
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
				// Without bounds the whole mip level is written. Each side halves per level but
				// never drops below 1, so a 5-pixel side at level 3 becomes 1.
				num4 = Math.Max(_width >> level, 1);
				num5 = Math.Max(_height >> level, 1);
				// DXT sides above 4 are rounded up to a multiple of 4, so 10 becomes 12. Sides of
				// 4 or less stay as they are.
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
			SetDataInternal(num, level, data, data.Length * typeSize, num2, num3, num4, num5, bounds.HasValue, startIndex, elementCount);
			// A whole level writes over every earlier upload to it, a region over the same region.
			_texture2DData.RemoveAll(d => d.Level == level && (!bounds.HasValue || d.UseRegion && d.X == num2 && d.Y == num3 && d.W == num4 && d.H == num5));
			Texture2DData value = new Texture2DData();
			value.StartBytes = num;
			value.Level = level;
			// The array is kept by reference, so later edits to it are what a reset replays.
			value.Data = data;
			value.DataLength = data.Length * typeSize;
			value.X = num2;
			value.Y = num3;
			value.W = num4;
			value.H = num5;
			value.UseRegion = bounds.HasValue;
			value.StartIndex = startIndex;
			value.ElementCount = elementCount;
			_texture2DData.Add(value);
		}

		/// <summary>
		/// Get texture data from the GPU
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="data"></param>
		public void GetData<T>(T[] data) where T : struct
		{
			GetData(0, null, data, 0, data.Length);
		}

		/// <summary>
		/// Get texture data from the GPU
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="data"></param>
		/// <param name="startIndex"></param>
		/// <param name="elementCount"></param>
		public void GetData<T>(T[] data, int startIndex, int elementCount) where T : struct
		{
			GetData(0, null, data, startIndex, elementCount);
		}

		/// <summary>
		/// Get texture data from the GPU
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="level"></param>
		/// <param name="bounds"></param>
		/// <param name="data"></param>
		/// <param name="startIndex"></param>
		/// <param name="elementCount"></param>
		public void GetData<T>(int level, Rectangle? bounds, T[] data, int startIndex, int elementCount) where T : struct
		{
			GraphicsExtensions.CheckArrayBounds(data, startIndex, elementCount);
			FrameworkDispatcher.Invoke(delegate
			{
				int currentTexture = GraphicsExtensions.GetGLBoundTexture2D();
				GL.BindTexture(TextureTarget.Texture2D, GLTextureHandle);
				if (_glPixelFormat == (PixelFormat)All.CompressedTextureFormats)
				{
					throw new NotImplementedException();
				}
				// With bounds, the whole level is read into a buffer of the level's own size, and
				// the rectangle is copied out row by row with a stride of bounds.Width, into data
				// from startIndex on. For bounds (2,1,3,2) on an 8-wide level, data[0..2] comes
				// from array[10..12] and data[3..5] from array[18..20].
				if (bounds.HasValue)
				{
					int levelWidth = Math.Max(_width >> level, 1);
					T[] array = new T[levelWidth * Math.Max(_height >> level, 1)];
					GL.GetTexImage(TextureTarget.Texture2D, level, _glPixelFormat, _glPixelType, array);
					int num = 0;
					int num2 = 0;
					for (int i = bounds.Value.Y; i < bounds.Value.Y + bounds.Value.Height; i++)
					{
						for (int j = bounds.Value.X; j < bounds.Value.X + bounds.Value.Width; j++)
						{
							data[startIndex + num * bounds.Value.Width + num2] = array[i * levelWidth + j];
							num2++;
						}
						num++;
						num2 = 0;
					}
				}
				else
				{
					// Without bounds, the whole level is read into a buffer of its own byte size,
					// and up to elementCount elements of it are copied into data from startIndex on.
					int typeSize = Marshal.SizeOf(typeof(T));
					T[] array = new T[(Math.Max(_width >> level, 1) * Math.Max(_height >> level, 1) * GraphicsExtensions.GetTypeSize(SurfaceFormat) + typeSize - 1) / typeSize];
					GL.GetTexImage(TextureTarget.Texture2D, level, _glPixelFormat, _glPixelType, array);
					Array.Copy(array, 0, data, startIndex, Math.Min(elementCount, array.Length));
				}
				GL.BindTexture(TextureTarget.Texture2D, currentTexture);
			});
		}

		/// <summary>
		/// Creates a texture from stream.
		/// </summary>
		/// <param name="graphicsDevice">The graphics device.</param>
		/// <param name="stream">The stream.</param>
		/// <returns>The new texture.</returns>
		public static unsafe Texture2D FromStream(GraphicsDevice graphicsDevice, Stream stream)
		{
			Texture2D result = null;
			// JPEG is tried first, then PNG. Any other stream throws NotSupportedException.
			if (JpegDecoder.IsJpegImage(stream))
			{
				using (JpegDecoder jpegDecoder = new JpegDecoder())
				{
					jpegDecoder.Decode(stream);
					int[] array = new int[jpegDecoder.Width * jpegDecoder.Height];
					byte* image = jpegDecoder.Image;
					// The decoder yields three bytes per pixel. Each triple is packed with the
					// first byte lowest, and adding -16777216 sets the top byte to all ones: bytes
					// 10, 20, 30 become 0xFF1E140A.
					for (int i = 0; i < jpegDecoder.ImageSize; i += 3)
					{
						array[i / 3] = image[i] + (image[i + 1] << 8) + (image[i + 2] << 16) + -16777216;
					}
					// Uses the simple constructor, so the result is a single-level texture in
					// SurfaceFormat.Color.
					result = new Texture2D(graphicsDevice, jpegDecoder.Width, jpegDecoder.Height);
					result.SetData(array);
				}
			}
			else
			{
				if (!PngDecoder.IsPngImage(stream))
				{
					throw new NotSupportedException("Supported image formats are jpeg and png.");
				}
				using (PngDecoder pngDecoder = new PngDecoder())
				{
					// The PNG decoder builds the texture itself.
					result = pngDecoder.Decode(stream, graphicsDevice, true);
				}
			}
			return result;
		}

		/// <summary>
		/// Saves the texture as a jpeg.
		/// </summary>
		/// <param name="stream">The stream the image is written to.</param>
		/// <param name="quality">The quality.</param>
		/// <exception cref="T:System.Text.EncoderFallbackException"></exception>
		public void SaveAsJpeg(Stream stream, float quality = 50f)
		{
			// Reads all of level 0 back before encoding.
			Color[] array = new Color[_width * _height];
			GetData(array, 0, array.Length);
			try
			{
				using (JpegEncoder jpegEncoder = new JpegEncoder(array, _width, _height, quality))
				{
					byte[] array2 = jpegEncoder.Encode();
					stream.Write(array2, 0, array2.Length);
				}
			}
			catch (Exception ex)
			{
				// Every failure, including write errors on the stream, surfaces as
				// EncoderFallbackException carrying only the message. The original exception is
				// not attached.
				throw new System.Text.EncoderFallbackException(ex.Message);
			}
		}

		/// <summary>
		/// Saves ths texture as a png.
		/// </summary>
		/// <param name="stream"></param>
		/// <exception cref="T:System.Text.EncoderFallbackException"></exception>
		public void SaveAsPng(Stream stream)
		{
			try
			{
				using (PngEncoder pngEncoder = new PngEncoder())
				{
					pngEncoder.Encode(this, stream);
				}
			}
			catch (Exception ex)
			{
				// Same wrapping as SaveAsJpeg.
				throw new System.Text.EncoderFallbackException(ex.Message);
			}
		}

		/// <summary>
		/// Snapshot of one SetData call's arguments. StartBytes is a byte offset, and W and H are
		/// the sizes actually sent to GL.
		/// </summary>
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
