/*
 * Static text helpers: reversing a string, building space runs, padding text to a fixed width, and
 * zero-padding integers, for fixed-column display.
 */
using System;

namespace com.draritec.lib
{
	/// <summary>
	/// String utilities
	/// </summary>
	public static class Strings
	{
		/// <summary>
		/// Reverses the string character order
		/// </summary>
		/// <param name="text">Text to reverse</param>
		/// <returns>The reversed string</returns>
		public static string Reverse(string text)
		{
			// A null input is returned as null instead of throwing.
			if(text == null)
			{
				return null;
			}
			char[] chars = text.ToCharArray();
			Array.Reverse(chars);
			return new string(chars);
		}


		/// <summary>
		/// Builds the string by appending one space at a time; zero or a negative count gives an
		/// empty string.
		/// </summary>
		public static string Spaces(int spaces)
		{
				string returnString = string.Empty;
				for (int i = 0; i < spaces; i++) {
					returnString += " ";
				}

				return returnString;
		}

		/// <summary>
		/// Spaces go after the text, so it sits at the left of the field, e.g. "ab", 5 gives "ab
		/// "; longer text is returned unchanged, never cut.
		/// </summary>
		public static string PadLeftAligned(string item, int length)
		{
			if (item.Length >= length) {
				return item;
			}

			return item + Spaces(length - item.Length);
		}

		public static string PadRightAligned(string item, int length)
		{
			if (item.Length >= length) {
				return item;
			}

			return Spaces(length - item.Length) + item;
		}

		public static string FormatNumberAsString(int number, int strLength)
		{
			var item = number.ToString ();
			// Prepends zeros until the width is reached, e.g. 7 with width 3 gives "007".
			while (item.Length < strLength) {
				item = "0" + item;
			}
			return item;
		}
	}
}
