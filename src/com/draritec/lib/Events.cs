/*
 * Named events: listeners are added and removed per name, and a dispatch calls every listener of
 * that name.
 */
using System;
using System.Collections.Generic;

namespace com.draritec.lib
{
	public static class Events
	{
		static Dictionary<string, List<Action>> listeners = new Dictionary<string, List<Action>>();

		public static void Listen(string name, Action listener)
		{
			List<Action> list;
			if (!listeners.TryGetValue(name, out list))
			{
				list = new List<Action>();
				listeners[name] = list;
			}
			if (!list.Contains(listener))
			{
				list.Add(listener);
			}
		}

		public static void Forget(string name, Action listener)
		{
			List<Action> list;
			if (listeners.TryGetValue(name, out list))
			{
				list.Remove(listener);
			}
		}

		public static void Dispatch(string name)
		{
			List<Action> list;
			if (!listeners.TryGetValue(name, out list))
			{
				return;
			}
			// A copy, so listeners may add or remove listeners while they run.
			foreach (Action listener in list.ToArray())
			{
				listener();
			}
		}
	}
}
