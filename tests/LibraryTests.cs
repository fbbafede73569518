/*
 * Checks two library helpers: the string utilities for reversing, padding and zero-padding
 * numbers, and the texture helper that renders a list of cameras into a PNG file and returns the
 * texture. The camera test also checks that the helper leaves each camera's target texture and the
 * active render texture as it found them.
 */
using System.Collections.Generic;
using System.IO;
using com.draritec.lib;
using UnityEngine;
using Xunit;

public class LibraryTests
{
	[Fact]
	public void StringsReverseSpaceAndPad()
	{
		Assert.Equal("cba", Strings.Reverse("abc"));
		Assert.Null(Strings.Reverse(null));
		Assert.Equal("   ", Strings.Spaces(3));
		Assert.Equal("", Strings.Spaces(-2));
		Assert.Equal("ab   ", Strings.PadLeftAligned("ab", 5));
		Assert.Equal("   ab", Strings.PadRightAligned("ab", 5));
		// Text longer than the width comes back whole in both alignments, not trimmed.
		Assert.Equal("abcdef", Strings.PadLeftAligned("abcdef", 3));
		Assert.Equal("abcdef", Strings.PadRightAligned("abcdef", 3));
		Assert.Equal("007", Strings.FormatNumberAsString(7, 3));
		Assert.Equal("12345", Strings.FormatNumberAsString(12345, 3));
	}

	[Fact]
	public void CamerasAreRenderedToAnOpaquePng()
	{
		// Creating a Play first resets the engine and loads a scene before any GameObject is made.
		new Play();
		Camera first = new GameObject("first").AddComponent<Camera>(), second = new GameObject("second").AddComponent<Camera>();
		RenderTexture own = RenderTexture.GetTemporary(4, 4, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, 1);
		second.targetTexture = own;
		RenderTexture active = RenderTexture.GetTemporary(2, 2, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, 1);
		RenderTexture.active = active;
		string path = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid() + ".png");

		Texture2D tex = Textures.RenderCamerasToPNG(path, new List<Camera> { first, second }, 8, 5);

		Assert.Same(active, RenderTexture.active);
		Assert.Null(first.targetTexture);
		Assert.Same(own, second.targetTexture);
		Assert.Equal(8, tex.width);
		// Every pixel's alpha must be 255, so the result is opaque.
		Assert.All(tex.GetPixels32(), p => Assert.Equal(255, p.a));
		byte[] png = File.ReadAllBytes(path);
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[..4]);
		BigGustave.Png image = BigGustave.Png.Open(png);
		Assert.Equal(8, image.Width);
		Assert.Equal(5, image.Height);
		Assert.Equal(255, image.GetPixel(3, 2).A);
	}
}
