/*
 * Screen measures in real-world units.
 */
using UnityEngine;

namespace com.draritec.lib
{
	public static class ScreenSize
	{
		/// <summary>
		/// Pixels covering cm centimetres on this screen (2.54 cm an inch).
		/// </summary>
		public static float centimetersToPixels(float cm)
		{
			return cm / 2.54f * Screen.dpi;
		}
	}
}
