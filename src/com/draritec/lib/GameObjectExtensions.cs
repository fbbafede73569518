/*
 * GameObject helpers: finding a descendant by name.
 */
using UnityEngine;

namespace com.draritec.lib
{
	public static class GameObjectExtensions
	{
		/// <summary>
		/// Finds the first descendant with this name, inactive ones too, depth first; null when none.
		/// </summary>
		public static GameObject FindChild(this GameObject go, string name)
		{
			Transform t = go.transform;
			for (int i = 0; i < t.childCount; i++)
			{
				Transform child = t.GetChild(i);
				if (child.name == name)
				{
					return child.gameObject;
				}
				GameObject found = child.gameObject.FindChild(name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}
}
