/*
 * Calls a method after a delay of game time (Time.time). The calls run from the Update of a runner
 * object made on first use; when that runner is gone (a scene change), the calls still pending
 * are dropped with it and a new runner is made.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.draritec.lib
{
	public static class Delays
	{
		class Call
		{
			public Delegate action;
			public bool arg;
			public float time;
		}

		// Runs the due calls each frame.
		class Runner : MonoBehaviour
		{
			void Update()
			{
				RunDue();
			}
		}

		static List<Call> calls = new List<Call>();
		static Runner runner;

		/// <summary>
		/// Calls a after delay seconds; unique forgets a pending call of a first.
		/// </summary>
		public static void Invoke(Action a, float delay, bool unique = true)
		{
			if (unique)
			{
				Forget(a);
			}
			Add(a, false, delay);
		}

		/// <summary>
		/// Calls a(arg) after delay seconds.
		/// </summary>
		public static void Invoke(Action<bool> a, bool arg, float delay)
		{
			Add(a, arg, delay);
		}

		public static void Forget(Action a)
		{
			Remove(a);
		}

		public static void Forget(Action<bool> a)
		{
			Remove(a);
		}

		static void Remove(Delegate a)
		{
			// Delegates are equal when they name the same method on the same target.
			calls.RemoveAll(c => c.action.Equals(a));
		}

		static void Add(Delegate a, bool arg, float delay)
		{
			if (runner == null)
			{
				calls.Clear();
				runner = new GameObject("Delays").AddComponent<Runner>();
			}
			calls.Add(new Call { action = a, arg = arg, time = Time.time + delay });
		}

		static void RunDue()
		{
			float now = Time.time;
			List<Call> due = calls.FindAll(c => c.time <= now);
			// Earliest first; calls added while these run wait for the next frame.
			due.Sort((x, y) => x.time.CompareTo(y.time));
			foreach (Call c in due)
			{
				// Skip calls forgotten by an earlier one.
				if (!calls.Remove(c))
				{
					continue;
				}
				// A method of a destroyed object is not called.
				UnityEngine.Object target = c.action.Target as UnityEngine.Object;
				if (!ReferenceEquals(target, null) && target == null)
				{
					continue;
				}
				try
				{
					if (c.action is Action)
					{
						((Action)c.action)();
					}
					else
					{
						((Action<bool>)c.action)(c.arg);
					}
				}
				catch (Exception e)
				{
					Debug.LogError(e);
				}
			}
		}
	}
}
