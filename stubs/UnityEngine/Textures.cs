// Stand-in for the engine's textures: Texture2D keeps its pixels in memory (rows bottom to top) and
// encodes PNG through BigGustave; RenderTexture is a pixel buffer that cameras draw into and
// ReadPixels copies from.
using System;
using BigGustave;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32, RGBA32, RGB24 }
	public enum RenderTextureFormat { ARGB32, Default }
	public enum RenderTextureReadWrite { Default, Linear, sRGB }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		readonly TextureFormat format;
		readonly Color32[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			pixels = new Color32[width * height];
		}

		// Copies the source rectangle of the active render texture to (destX, destY); both from the bottom left.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			RenderTexture from = RenderTexture.active;
			if (from == null)
				return; // no screen to read from
			int sx = (int)source.x, sy = (int)source.y;
			int w = (int)source.width, h = (int)source.height;
			for (int y = 0; y < h; y++) {
				int fy = sy + y, ty = destY + y;
				if (fy < 0 || fy >= from.height || ty < 0 || ty >= height)
					continue;
				for (int x = 0; x < w; x++) {
					int fx = sx + x, tx = destX + x;
					if (fx < 0 || fx >= from.width || tx < 0 || tx >= width)
						continue;
					pixels[ty * width + tx] = from.buffer[fy * from.width + fx];
				}
			}
		}

		// Pixels are only kept in memory: nothing to upload.
		public void Apply()
		{
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])pixels.Clone();
		}

		public void SetPixels32(Color32[] colors)
		{
			if (colors.Length != pixels.Length)
				throw new ArgumentException("SetPixels32: " + colors.Length + " colors for " + pixels.Length + " pixels");
			Array.Copy(colors, pixels, pixels.Length);
		}

		// A PNG of width x height (RGB for RGB24, RGBA otherwise), rows top to bottom.
		public byte[] EncodeToPNG()
		{
			bool alpha = format != TextureFormat.RGB24;
			PngBuilder png = PngBuilder.Create(width, height, alpha);
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					Color32 c = pixels[y * width + x];
					png.SetPixel(new Pixel(c.r, c.g, c.b, alpha ? c.a : (byte)255, false), x, height - 1 - y);
				}
			}
			return png.Save();
		}
	}

	public class RenderTexture : Texture
	{
		// The drawn pixels, rows bottom to top.
		internal readonly Color32[] buffer;

		// The target ReadPixels reads from.
		public static RenderTexture active { get; set; }

		RenderTexture(int width, int height)
		{
			this.width = width;
			this.height = height;
			buffer = new Color32[width * height];
		}

		// Nothing is pooled: a temporary is a new texture, and released, it is left to the collector.
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default, int antiAliasing = 1)
		{
			return new RenderTexture(width, height);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
		}

		// The contents are not kept: cleared.
		public void DiscardContents()
		{
			Array.Clear(buffer, 0, buffer.Length);
		}
	}
}
