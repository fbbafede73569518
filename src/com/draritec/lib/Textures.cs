/*
 * Renders a list of cameras into one off-screen image, makes it fully opaque, writes it to disk as
 * PNG and returns the texture.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace com.draritec.lib
{
	public static class Textures
	{
		public static Texture2D RenderCamerasToPNG(string path, List<Camera> cameras, int width, int height, int bitDepth = 24, int antialias = 1)
		{
		    // The active render texture is saved so it can be restored after reading pixels, since
		    // ReadPixels reads from whatever is active.
		    RenderTexture back = RenderTexture.active;
			RenderTexture renderTexture = RenderTexture.GetTemporary(width, height, bitDepth, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, antialias);
		    RenderTexture.active = renderTexture;
			
			// Cameras draw in list order into the same target, so later cameras draw over earlier
			// ones; each camera's own target is put back afterwards.
			foreach (Camera camera in cameras) {
				RenderTexture cameraRenderTexture = camera.targetTexture;
				camera.targetTexture = renderTexture;
		    	camera.Render();
				camera.targetTexture = cameraRenderTexture;
			}
			
		    Texture2D tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
			tex.ReadPixels(new Rect(0.0f, 0.0f, width, height), 0, 0, false);
			tex.Apply();
			Color32[] pix = tex.GetPixels32();
			// Alpha is forced to 255 so the saved PNG has no transparent areas.
			for (int i = 0; i < pix.Length; i++) {
				pix[i].a = 255;
			}
			tex.SetPixels32(pix);
			tex.Apply();

		    renderTexture.DiscardContents();
		    RenderTexture.active = back;
			RenderTexture.ReleaseTemporary(renderTexture);
			byte[] bytes = tex.EncodeToPNG();
			File.WriteAllBytes(path, bytes);
			// The caller receives the new Texture2D and is responsible for it.
			return tex;
		}
	}
}
