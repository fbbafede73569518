// Stand-in for the engine's player loop and its services: scenes by name, Awake/OnEnable/Start/
// FixedUpdate/Update/LateUpdate/OnDisable, Invoke, coroutines, SendMessage, Destroy, Time, Input,
// Screen, Application, Debug, PlayerPrefs and Resources. Headless: a frame is 1/60 s of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	// Components that the loop steps each frame without being scripts (Animation, Animator).
	internal interface IEngineUpdate { void EngineUpdate(float dt); }

	// The host's side: what the player program and the tests call.
	public static class Engine
	{
		public static Action<string> output = Console.WriteLine;
		public static event Action onReset;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static HashSet<MonoBehaviour> invoking = new HashSet<MonoBehaviour>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
		static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int building;
		static float fixedAccum;
		static (string name, AsyncOperation op) pendingLoad;

		public static void Print(string line) => output(line);
		public static GameObject[] Objects() => objects.ToArray();
		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		// A fresh engine: nothing loaded, time at zero, no input.
		public static void Reset()
		{
			foreach (GameObject go in objects) foreach (Component c in go.components) c.destroyed = true;
			foreach (GameObject go in objects) go.destroyed = true;
			objects.Clear(); behaviours.Clear(); invoking.Clear(); doomed.Clear(); toStart.Clear();
			Time.Reset(); Input.Reset(); Resources.cache.Clear(); PlayerPrefs.Load();
			fixedAccum = 0; pendingLoad = default;
			Random.Seed(1);
			onReset?.Invoke();
		}

		// Builds a prefab: objects made inside build() stay outside the scene.
		public static GameObject BuildAsset(Func<GameObject> build)
		{
			building++;
			GameObject root;
			try { root = build(); }
			finally { building--; }
			foreach (GameObject go in root.transform.Subtree()) go.isAsset = true;
			objects.RemoveAll(go => go.isAsset);
			behaviours.RemoveAll(mb => mb.gameObject.isAsset);
			return root;
		}

		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) DestroyNow(go);
			int first = objects.Count;
			building++;
			try { scenes[name](); }
			finally { building--; }
			Wake(objects.GetRange(first, objects.Count - first));
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 60);
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Frame()
		{
			float dt = 1f / 60f;
			Time.unscaledDeltaTime = dt;
			// Advances by the simulated frame length, not by wall-clock time as Unity's does.
			Time.realtimeSinceStartup += dt;
			Time.frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			RunStarts();
			fixedAccum += Time.deltaTime;
			while (fixedAccum >= Time.fixedDeltaTime - 1e-5f)
			{
				fixedAccum -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
				RunStarts();
			}
			Time.deltaTime = dt * Time.timeScale;
			Each("Update");
			RunStarts();
			Each("LateUpdate");
			RunInvokes();
			// Coroutines resume here, after LateUpdate, whereas Unity resumes those that yielded
			// null between Update and LateUpdate.
			RunCoroutines();
			DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, dt);
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is IEngineUpdate u && c is Behaviour b && b.enabled && !c.destroyed) Guard(() => u.EngineUpdate(Time.deltaTime));
			Input.EndFrame();
			RunDestroys();
			if (pendingLoad.op != null)
			{
				var load = pendingLoad;
				pendingLoad = default;
				LoadScene(load.name);
				// Progress stays at 0 until the load is done and then jumps to 1; Unity's climbs
				// while the scene loads.
				load.op.progress = 1;
				load.op.isDone = true;
			}
		}

		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.isOn) Message(mb, "OnApplicationPause", paused);
		}

		internal static AsyncOperation LoadAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			pendingLoad = (name, op);
			return op;
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			foreach (Component c in go.components)
				if (c is MonoBehaviour mb && !behaviours.Contains(mb)) behaviours.Add(mb);
		}

		// Awake and OnEnable for what has become active (only: one behaviour when given).
		internal static void Wake(List<GameObject> gos, Behaviour only = null)
		{
			if (building > 0) return;
			foreach (GameObject go in gos)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is Behaviour b) || c.destroyed || !go.activeInHierarchy) continue;
					if (only != null && b != only) continue;
					if (!b.awoken)
					{
						b.awoken = true;
						if (b is MonoBehaviour) Message(b, "Awake");
					}
					if (b.enabled && !b.isOn && go.activeInHierarchy && !b.destroyed)
					{
						b.isOn = true;
						if (b is MonoBehaviour mb)
						{
							Message(b, "OnEnable");
							if (!mb.started) toStart.Add(mb);
						}
					}
				}
			}
		}

		// OnDisable for what is about to become inactive.
		internal static void Sleep(List<GameObject> gos)
		{
			foreach (GameObject go in gos)
				foreach (Component c in go.components.ToArray())
					if (c is Behaviour b && b.isOn) TurnOff(b, true);
		}

		internal static void TurnOff(Behaviour b, bool deactivating)
		{
			b.isOn = false;
			if (b is MonoBehaviour mb)
			{
				if (deactivating) mb.coroutines.Clear();
				Message(b, "OnDisable");
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (Object.IsNull(obj)) return;
			doomed.Add((obj, Time.time + t));
		}

		static void RunDestroys()
		{
			foreach (var d in doomed.ToArray())
			{
				if (d.due > Time.time + 1e-4f) continue;
				doomed.Remove(d);
				if (d.obj is GameObject go) DestroyNow(go);
				else if (d.obj is Component c && !c.destroyed) DestroyComponent(c);
				else d.obj.destroyed = true;
			}
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			List<GameObject> tree = go.transform.Subtree();
			if (go.activeInHierarchy) Sleep(tree);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray()) DestroyComponent(c);
			go.transform.parentField?.children.Remove(go.transform);
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
				objects.Remove(g);
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is Behaviour b && b.isOn) TurnOff(b, true);
			if (c is MonoBehaviour mb)
			{
				if (mb.awoken) Message(mb, "OnDestroy");
				behaviours.Remove(mb);
				invoking.Remove(mb);
			}
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}

		static void RunStarts()
		{
			while (toStart.Count > 0)
			{
				MonoBehaviour[] batch = toStart.ToArray();
				toStart.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					if (mb.started || mb.destroyed) continue;
					if (!mb.isOn) continue;
					mb.started = true;
					MethodInfo m = FindMethod(mb.GetType(), "Start");
					if (m == null) continue;
					if (typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) Guard(() => mb.StartCoroutine((IEnumerator)m.Invoke(mb, null)));
					else Call(mb, m, null);
				}
			}
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.started || !mb.isOn || mb.destroyed) continue;
				if (!mb.calls.TryGetValue(method, out Action call))
				{
					MethodInfo m = FindMethod(mb.GetType(), method);
					call = m == null || m.GetParameters().Length > 0 ? null : (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
					mb.calls[method] = call;
				}
				if (call != null) Guard(call);
			}
		}

		static void RunInvokes()
		{
			foreach (MonoBehaviour mb in invoking.ToArray())
			{
				if (mb.destroyed) { invoking.Remove(mb); continue; }
				foreach (MonoBehaviour.Invocation inv in mb.invokes.ToArray())
				{
					if (inv.due > Time.time + 1e-4f || !mb.invokes.Contains(inv)) continue;
					mb.invokes.Remove(inv);
					MethodInfo m = FindMethod(mb.GetType(), inv.method);
					if (m != null) Call(mb, m, null);
				}
				if (mb.invokes.Count == 0) invoking.Remove(mb);
			}
		}

		static void RunCoroutines()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				foreach (Coroutine c in mb.coroutines.ToArray())
					if (mb.coroutines.Contains(c) && !mb.destroyed) c.Step();
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		static void Message(Component c, string name, object arg = null)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m != null) Call(c, m, m.GetParameters().Length == 0 ? null : new object[] { arg });
		}

		internal static void Call(object target, MethodInfo m, object[] args)
		{
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Fail(e.InnerException); }
		}

		internal static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Fail(e is TargetInvocationException t ? t.InnerException : e); }
		}

		static void Fail(Exception e)
		{
			Print("[exception] " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
		}
	}

	public class YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	public class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Step()
		{
			if (waitingFor is AsyncOperation op && !op.isDone) return;
			waitingFor = null;
			while (stack.Count > 0)
			{
				bool more = false;
				IEnumerator top = stack.Peek();
				Engine.Guard(() => more = top.MoveNext());
				if (!more)
				{
					stack.Pop();
					if (top is CustomYieldInstruction) return;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); if (nested is CustomYieldInstruction) return; continue; }
				waitingFor = y;
				break;
			}
			if (stack.Count == 0) owner.coroutines.Remove(this);
		}
	}

	public static class Time
	{
		public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup, fixedTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static int frameCount;
		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = fixedTime = 0;
			timeScale = 1;
			frameCount = 0;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position { get; set; }
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static Touch[] touches => (Touch[])current.Clone();
		public static int touchCount => current.Length;

		// The host's side.
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}
		public static void SetTouches(int count, Vector2 position)
		{
			Touch[] next = new Touch[count];
			for (int i = 0; i < count; i++)
				next[i] = new Touch { fingerId = i, position = position, phase = i < current.Length ? TouchPhase.Moved : TouchPhase.Began };
			current = next;
		}
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Reset() { held.Clear(); EndFrame(); current = new Touch[0]; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed values; Unity reports the actual display.
		/// </summary>
		public static int width = 1920, height = 1080;
		public static float dpi = 320;
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		/// <summary>
		/// Always Android and always playing, whatever the host is; Unity reports the platform it
		/// runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isPlaying => true;
		public static AsyncOperation LoadLevelAsync(string name) => Engine.LoadAsync(name);
		/// <summary>
		/// Only prints the URL; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Engine.Print("[url] " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print("[log] " + message);
		public static void LogWarning(object message) => Engine.Print("[warning] " + message);
		public static void LogError(object message) => Engine.Print("[error] " + message);
		/// <summary>
		/// Only logs; Unity pauses the editor.
		/// </summary>
		public static void Break() => Engine.Print("[log] Debug.Break");
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Fixed strings in place of the device's own values that Unity reports.
		/// </summary>
		public static string deviceModel => "stand-in device";
		public static string operatingSystem => "Android (stand-in)";
	}

	// Kept in a JSON file across runs; the environment variable PLAYERPREFS_PATH says where.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string path => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "player.prefs.json";

		internal static void Load()
		{
			values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
		}
		public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(values));
		public static bool HasKey(string key) => values.ContainsKey(key);
		/// <summary>
		/// Each set writes the whole file at once; Unity keeps changes in memory until Save or
		/// quit.
		/// </summary>
		public static void SetInt(string key, int value) { values[key] = value.ToString(); Save(); }
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		public static void SetString(string key, string value) { values[key] = value; Save(); }
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out string v) ? v : defaultValue;
	}

	// Assets by name from the project's placeholder loader (set by the game's scene code).
	public static class Resources
	{
		public static Func<string, Object> loader;
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public static Object Load(string path)
		{
			// Asks the host's loader rather than Resources folders, and caches null results as
			// well. A missing path is therefore not retried until Reset clears the cache.
			if (!cache.TryGetValue(path, out Object o)) cache[path] = o = loader?.Invoke(path);
			return o;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	/// <summary>
	/// A short list numbered from zero; Unity's KeyCode has many more keys with other numeric
	/// values, so a cast from int names different keys.
	/// </summary>
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string name) => Application.LoadLevelAsync(name);
	}
}
