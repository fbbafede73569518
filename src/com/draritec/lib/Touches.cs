/*
 * The engine's touches, plus events as a multi-finger touch starts ("event_start_multitouch":
 * two or more fingers) and ends ("event_end_multitouch": back under two).
 */
using UnityEngine;

namespace com.draritec.lib
{
	public static class Touches
	{
		// Watches the finger count each frame.
		class Runner : MonoBehaviour
		{
			int lastCount;

			void Update()
			{
				int count = Input.touchCount;
				if (lastCount < 2 && count >= 2)
				{
					Events.Dispatch("event_start_multitouch");
				}
				else if (lastCount >= 2 && count < 2)
				{
					Events.Dispatch("event_end_multitouch");
				}
				lastCount = count;
			}
		}

		static Runner runner;

		/// <summary>
		/// Starts watching the touches (once; again after a scene change).
		/// </summary>
		public static void Init()
		{
			if (runner == null)
			{
				runner = new GameObject("Touches").AddComponent<Runner>();
			}
		}

		public static int touchCount
		{
			get { return Input.touchCount; }
		}

		public static Touch[] touches
		{
			get { return Input.touches; }
		}
	}
}
