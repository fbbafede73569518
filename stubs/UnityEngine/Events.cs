// Stand-in for the engine's UnityEngine.Events: listener delegates and the events buttons, toggles
// and event triggers call. Listeners run in the order added; one added during Invoke waits for the next.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call) => calls.Add(call);
		public void RemoveAllListeners() => calls.Clear();

		public void Invoke()
		{
			foreach (UnityAction call in calls.ToArray()) call();
		}

		// A copy (same type) with its own listener list, for Instantiate.
		internal UnityEvent Copy()
		{
			UnityEvent e = (UnityEvent)MemberwiseClone();
			e.calls = new List<UnityAction>(calls);
			return e;
		}
	}

	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) => calls.Add(call);

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
		}

		// A copy (same type) with its own listener list, for Instantiate.
		internal UnityEvent<T0> Copy()
		{
			UnityEvent<T0> e = (UnityEvent<T0>)MemberwiseClone();
			e.calls = new List<UnityAction<T0>>(calls);
			return e;
		}
	}
}
