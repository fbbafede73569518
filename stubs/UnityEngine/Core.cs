// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform. Plain and headless; the loop that drives them is in Loop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		internal static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Gives only the name here; Unity's Object.ToString adds the type in parentheses after it.
		/// </summary>
		public override string ToString() => name;

		public static Object Instantiate(Object original) => Cloner.Instantiate(original);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original);
		public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);

		// Live components of type T on active objects of the scene.
		public static T[] FindObjectsOfType<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (!c.destroyed && c is T t) found.Add(t);
			}
			return found.ToArray();
		}
		public static T FindObjectOfType<T>() where T : class
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}
	}

	public sealed partial class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool isAsset;
		public Transform transform { get; internal set; }
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			transform = (Transform)Attach(rect ? new RectTransform() : new Transform());
			Engine.Register(this);
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}
		internal GameObject(bool bare) { }

		public GameObject gameObject => this;
		public bool activeSelf => activeSelfField;
		public bool activeInHierarchy => !destroyed && !isAsset && activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			Component c = Attach((Component)Activator.CreateInstance(type, true));
			if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
			Engine.Wake(new List<GameObject> { this });
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T t) return t;
			return null;
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
		{
			List<T> list = new List<T>();
			foreach (GameObject go in transform.Subtree())
				if (includeInactive || go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
			return list.ToArray();
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfField) return;
			List<GameObject> tree = transform.Subtree();
			if (!value)
			{
				Engine.Sleep(tree);
				activeSelfField = false;
				return;
			}
			activeSelfField = true;
			Engine.Wake(tree);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				received = true;
				Engine.Call(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
	}

	public partial class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T[] GetComponents<T>() where T : class => gameObject.GetComponents<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class => gameObject.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);

		// A copy made by Instantiate: override to give the copy its own mutable collections.
		protected internal virtual void OnCloned() { }
		/// <summary>
		/// MemberwiseClone copies every field, private and non-serialized ones included, and leaves
		/// reference fields such as lists and plain class instances shared with the original.
		/// Unity's Instantiate copies through serialization instead, so a clone there gets its own
		/// copies of its serialized data.
		/// </summary>
		internal Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		bool enabledField = true;
		internal bool awoken, isOn;
		public bool enabled
		{
			get => enabledField;
			set
			{
				if (value == enabledField) return;
				enabledField = value;
				if (value) Engine.Wake(new List<GameObject> { gameObject }, this);
				else if (isOn) Engine.TurnOff(this, false);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal List<Invocation> invokes = new List<Invocation>();
		internal List<Coroutine> coroutines = new List<Coroutine>();
		internal Dictionary<string, Action> calls = new Dictionary<string, Action>();

		internal class Invocation { public string method; public float due; }

		public static void print(object message) => Debug.Log(message);

		public void Invoke(string methodName, float time)
		{
			invokes.Add(new Invocation { method = methodName, due = Time.time + time });
			Engine.invoking.Add(this);
		}
		public void CancelInvoke() => invokes.Clear();
		public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName).Invoke(this, null));
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentField;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentField; set => SetParent(value, true); }
		public Transform root => parentField == null ? this : parentField.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentField?.children.Remove(this);
			parentField = newParent;
			newParent?.children.Add(this);
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
			localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
		}

		public Vector3 position
		{
			get => parentField == null ? localPosition : parentField.TransformPoint(localPosition);
			set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentField == null ? localRotation : parentField.rotation * localRotation;
			set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentField == null ? local : parentField.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentField == null ? p : parentField.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);

		// A direct child, or a path "A/B" of children; inactive ones too.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => !c.destroyed && c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) => Find(path);

		internal List<GameObject> Subtree()
		{
			List<GameObject> list = new List<GameObject>();
			Collect(list);
			return list;
		}
		void Collect(List<GameObject> list)
		{
			list.Add(gameObject);
			foreach (Transform c in children.ToArray()) c.Collect(list);
		}
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }
		public Vector2 sizeDelta = new Vector2(100, 100);
		/// <summary>
		/// Assumes a centred pivot and a size equal to sizeDelta, which holds in Unity only when
		/// the anchors meet at one point and the pivot is 0.5, 0.5. The default sizeDelta gives x
		/// -50, y -50, width 100, height 100.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
		/// <summary>
		/// Reads and writes the local x and y directly. Unity measures anchoredPosition from the
		/// anchor reference point, so the two agree only for some anchor and pivot layouts.
		/// </summary>
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			// Sets sizeDelta alone. Unity sets the actual size along that axis, which equals
			// sizeDelta only when the anchors on that axis coincide.
			if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
		}
	}

	// Instantiate: a deep copy of a hierarchy whose references inside it point at the copies.
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			GameObject copy = CopyTree(source, map, made);
			foreach (Object o in map.Values)
				if (o is Component c) Remap(c, map);
			copy.transform.parentField = null;
			copy.name = source.name + "(Clone)";
			foreach (Object o in map.Values)
				if (o is Component c) c.OnCloned();
			foreach (GameObject go in made) Engine.Register(go);
			Engine.Wake(made);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject go = new GameObject(true) { name = src.name, layer = src.layer, tag = src.tag, activeSelfField = src.activeSelfField };
			map[src] = go;
			made.Add(go);
			foreach (Component c in src.components)
			{
				if (c.destroyed) continue;
				Component k = c.Copy();
				if (k is Transform t) { t.children = new List<Transform>(); go.transform = t; }
				if (k is Behaviour b) { b.awoken = false; b.isOn = false; }
				if (k is MonoBehaviour mb)
				{
					mb.started = false;
					mb.invokes = new List<MonoBehaviour.Invocation>();
					mb.coroutines = new List<Coroutine>();
					mb.calls = new Dictionary<string, Action>();
				}
				go.Attach(k);
				map[c] = k;
			}
			foreach (Transform child in src.transform.children)
			{
				if (child.destroyed) continue;
				GameObject cc = CopyTree(child.gameObject, map, made);
				cc.transform.parentField = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] f)) return f;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (typeof(Object).IsAssignableFrom(fi.FieldType) || typeof(IList).IsAssignableFrom(fi.FieldType)) list.Add(fi);
			return fieldCache[type] = list.ToArray();
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo fi in Fields(c.GetType()))
			{
				object v = fi.GetValue(c);
				if (v is Object o) { if (map.TryGetValue(o, out Object m)) fi.SetValue(c, m); }
				else if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
				{
					Array a = (Array)arr.Clone();
					for (int i = 0; i < a.Length; i++)
						if (a.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) a.SetValue(me, i);
					fi.SetValue(c, a);
				}
				else if (v is IList list && !(v is Array) && fi.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(fi.FieldType.GetGenericArguments()[0]))
				{
					IList l = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in list) l.Add(e is Object eo && map.TryGetValue(eo, out Object me) ? me : e);
					fi.SetValue(c, l);
				}
			}
		}
	}
}
