// Stand-in for the engine's player loop. The host drives it: it builds a scene while Loading is
// set, calls Load, then Step for each frame. A frame runs pending Starts, Updates, coroutines
// resumed on a new frame, due Invokes, then coroutines waiting for the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		private static List<Behaviour> pendingStart = new List<Behaviour>();
		private static List<Behaviour> updatable = new List<Behaviour>();
		private static List<Action> posted = new List<Action>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>While set, objects and components are made without messages, as a scene being read.</summary>
		public static bool Loading;

		/// <summary>Every live object, in the order it was made.</summary>
		public static IReadOnlyList<GameObject> Objects { get { return objects; } }

		/// <summary>Drops the whole scene and starts the clock again.</summary>
		public static void Reset()
		{
			foreach (GameObject o in objects) { o.destroyed = true; foreach (Component c in o.components) c.destroyed = true; }
			objects = new List<GameObject>();
			coroutines = new List<Coroutine>();
			invokes = new List<Invocation>();
			pendingStart = new List<Behaviour>();
			updatable = new List<Behaviour>();
			posted = new List<Action>();
			Time.timeScale = 1f;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
			PlayerPrefs.Reload();
			Loading = true;
		}

		/// <summary>Ends loading: every active object gets Awake and OnEnable, roots in order.</summary>
		public static void Load()
		{
			Loading = false;
			foreach (GameObject o in objects.ToArray())
				if (o.transform.parent is null && o.activeInHierarchy) Propagate(o, true);
		}

		/// <summary>Runs an action at the start of the next frame (answers of outside services).</summary>
		public static void Post(Action action) { posted.Add(action); }

		public static void Step(float seconds)
		{
			Time.frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			int frame = Time.frameCount;

			List<Action> actions = posted;
			posted = new List<Action>();
			foreach (Action a in actions) a();

			for (int i = 0; i < pendingStart.Count; i++)
			{
				Behaviour b = pendingStart[i];
				if (b.destroyed) { pendingStart.RemoveAt(i--); continue; }
				if (!b.enabled || !b.gameObject.activeInHierarchy) continue;
				pendingStart.RemoveAt(i--);
				b.started = true;
				object result = Send(b, "Start");
				if (result is IEnumerator routine) StartCoroutine((MonoBehaviour)b, routine, null);
			}

			foreach (Behaviour b in updatable.ToArray())
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "Update");

			// Any yielded value other than WaitForEndOfFrame, a WaitForSeconds or a nested
			// coroutine included, resumes on the next frame; Unity would wait for the time or for
			// the inner coroutine to end.
			foreach (Coroutine c in coroutines.ToArray())
				if (!(c.wait is WaitForEndOfFrame) && c.frame < frame) Resume(c);

			RunInvokes();

			foreach (Coroutine c in coroutines.ToArray())
				if (c.wait is WaitForEndOfFrame && c.frame <= frame) Resume(c);
		}

		private static void RunInvokes()
		{
			while (true)
			{
				Invocation next = null;
				foreach (Invocation i in invokes)
					if (i.due <= Time.time && (next == null || i.due < next.due)) next = i;
				if (next == null) return;
				if (next.rate > 0f) next.due += next.rate; else invokes.Remove(next);
				if (next.owner.destroyed) { invokes.Remove(next); continue; }
				Call(next.owner, next.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			// Unity logs this case as an error; the stub only prints a warning.
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because " + owner.name + " is inactive");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		private static void Resume(Coroutine c)
		{
			if (!coroutines.Contains(c)) return;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch { coroutines.Remove(c); throw; }
			if (!more) { coroutines.Remove(c); return; }
			c.wait = c.routine.Current;
			c.frame = Time.frameCount;
		}

		internal static void Propagate(GameObject go, bool on)
		{
			if (Loading) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || go.activeInHierarchy != on) continue;
				if (on) Activate(c);
				else
				{
					if (c is Behaviour b && b.enabled) Send(c, "OnDisable");
					coroutines.RemoveAll(r => r.owner == c);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf && go.activeInHierarchy == on) Propagate(child.gameObject, on);
		}

		private static void Activate(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
				if (c is Behaviour a) pendingStart.Add(a);
			}
			if (c is Behaviour b && b.enabled && !c.destroyed) Send(c, "OnEnable");
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = go;
			FillDefaults(c);
			go.components.Add(c);
			if (c is Behaviour b && Find(type, "Update") != null) updatable.Add(b);
			if (!Loading && go.activeInHierarchy) Activate(c);
			return c;
		}

		internal static void Destroy(Object obj)
		{
			// Destruction takes effect at once, before the call returns, and no OnDestroy is sent;
			// Unity delays Object.Destroy until after the current Update loop and calls OnDestroy
			// on the components.
			if (obj == null) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) { go.activeSelf = false; Propagate(go, false); }
				go.transform.parent = null;
				MarkDestroyed(go);
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
		}

		private static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components) c.destroyed = true;
			coroutines.RemoveAll(r => r.owner.gameObject == go);
			invokes.RemoveAll(i => i.owner.gameObject == go);
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}

		// ---- messages ----

		/// <summary>The method of that name with no parameter or one, on the class or its base classes.</summary>
		private static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			methods[(type, name)] = found;
			return found;
		}

		/// <summary>Sends a message to one component: the method of that name, private ones included.</summary>
		public static object Send(Component c, string name, object arg = null)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return null;
			// An exception thrown by the message propagates to the caller and ends the current
			// Step; Unity logs it and goes on with the other scripts and the rest of the frame.
			try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		internal static object Call(Component c, string name)
		{
			if (Find(c.GetType(), name) == null) Debug.LogWarning("Trying to call " + name + " on " + c.name + ", which has no such method");
			return Send(c, name);
		}

		// ---- serialized fields: defaults on load and copies for Instantiate ----

		private static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && IsSerializable(f.FieldType))
						yield return f;
		}

		private static bool IsSerializable(Type t)
		{
			if (t.IsArray) return IsSerializable(t.GetElementType());
			// Generic classes such as List<T> fail this test, so list fields are neither filled in
			// by FillDefaults nor copied by Instantiate, whereas Unity serializes lists of
			// serializable items as it does arrays.
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false))
				|| (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType);
		}

		/// <summary>As a scene is read: strings, arrays and serializable classes are never null.</summary>
		private static void FillDefaults(object target)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				if (f.GetValue(target) != null) continue;
				if (f.FieldType == typeof(string)) f.SetValue(target, "");
				else if (f.FieldType.IsArray) f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsClass && !typeof(Object).IsAssignableFrom(f.FieldType))
				{
					object inner = Activator.CreateInstance(f.FieldType, true);
					FillDefaults(inner);
					f.SetValue(target, inner);
				}
			}
		}

		/// <summary>Copies a hierarchy with its serialized fields; references inside it point at the copies.</summary>
		internal static GameObject Instantiate(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			bool wasLoading = Loading;
			Loading = true;
			GameObject copy = CloneTree(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (!(pair.Key is Component from) || from is Transform) continue;
				foreach (FieldInfo f in SerializedFields(from.GetType()))
					f.SetValue(pair.Value, CopyValue(f.GetValue(from), map));
				if (from is Behaviour b) ((Behaviour)pair.Value).enabled = b.enabled;
			}
			Loading = wasLoading;
			if (copy.activeInHierarchy) Propagate(copy, true);
			return copy;
		}

		private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			go.transform.parent = parent;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localRotation = original.transform.localRotation;
			go.transform.localScale = original.transform.localScale;
			map[original] = go;
			map[original.transform] = go.transform;
			foreach (Component c in original.components)
				if (!(c is Transform)) map[c] = AddComponent(go, c.GetType());
			foreach (Transform child in original.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), map), i);
				return result;
			}
			if (value == null || value is string || value.GetType().IsValueType) return value;
			object inner = Activator.CreateInstance(value.GetType(), true);
			foreach (FieldInfo f in SerializedFields(value.GetType())) f.SetValue(inner, CopyValue(f.GetValue(value), map));
			return inner;
		}
	}
}
