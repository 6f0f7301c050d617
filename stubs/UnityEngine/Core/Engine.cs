// Stand-in for Unity's engine core: Engine, the stand-in-only driver (frames, prefabs, settings) and the life cycle, messages, coroutines and cloning behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Not in Unity: runs the game without the engine. A frame advances the clock, runs Start (once,
	/// before the first Update) and Update, then LateUpdate, for the enabled behaviours of active scene
	/// objects, steps the coroutines and ends with the due destroys. Messages are found by name on the
	/// component's class and its bases (any access, the most derived declaration), and an exception in
	/// one is logged without stopping the frame. Objects made while BuildingPrefabs is set are assets:
	/// no messages, not found, not updated.
	/// </summary>
	public static class Engine
	{
		public static float FrameTime = 0.1f;
		public static bool BuildingPrefabs;
		public static string DataFolder = Path.Combine(Path.GetTempPath(), "slots-data");
		public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>Null, or "http://127.0.0.1:PORT": WWW's http requests go through it.</summary>
		public static string HttpProxy;
		public static bool QuitRequested;
		public static readonly List<string> OpenedUrls = new List<string>();

		/// <summary>The registered prefabs (Resources.LoadAll&lt;GameObject&gt;("Bundles/prefabs")).</summary>
		internal static readonly List<GameObject> Prefabs = new List<GameObject>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		internal static double now, real;
		const double Slack = 1e-4;

		public static void Frame() => Frame(FrameTime);

		public static void Frame(float dt)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			now += Time.deltaTime;
			real += dt;
			(Input.up, Input.released) = (Input.released, Input.up);
			behaviours.RemoveAll(b => b.destroyed);
			Behaviour[] snapshot = behaviours.ToArray();
			foreach (Behaviour b in snapshot)
				if (b.live && !b.started)
				{
					b.started = true;
					if (Invoke(b, "Start", null) is IEnumerator routine && b is MonoBehaviour m)
						StartCoroutine(m, routine);
				}
			foreach (string message in new[] { "Update", "LateUpdate" })
				foreach (Behaviour b in snapshot)
					if (b.live && b.started && !b.quiet)
						Invoke(b, message, null);
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.frame != Time.frameCount)
					Step(c);
			coroutines.RemoveAll(c => c.done);
			for (int i; (i = doomed.FindIndex(d => d.due <= now + Slack)) >= 0;)
			{
				Object obj = doomed[i].obj;
				doomed.RemoveAt(i);
				DestroyNow(obj);
			}
			Input.up.Clear();
		}

		/// <summary>Runs frames of FrameTime until that many seconds have passed.</summary>
		public static void Run(float seconds)
		{
			for (double end = real + seconds - Slack; real < end;)
				Frame();
		}

		/// <summary>Destroys every object, clears prefabs, time, coroutines, keys, OpenedUrls and QuitRequested, reloads PlayerPrefs.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parentT is null)
					DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			doomed.Clear();
			Prefabs.Clear();
			now = real = 0;
			Time.frameCount = 0;
			Time.deltaTime = Time.unscaledDeltaTime = 0f;
			Time.timeScale = 1f;
			Input.up.Clear();
			Input.released.Clear();
			OpenedUrls.Clear();
			QuitRequested = BuildingPrefabs = false;
			PlayerPrefs.Load();
		}

		/// <summary>Makes the object (and all below it) an asset, returned by Resources.LoadAll&lt;GameObject&gt;("Bundles/prefabs").</summary>
		public static void RegisterPrefab(GameObject go)
		{
			foreach (GameObject g in go.Tree())
				g.asset = true;
			SyncTree(go);
			Prefabs.Add(go);
		}

		/// <summary>Input.GetKeyUp(key) is true during the next frame.</summary>
		public static void ReleaseKey(KeyCode key) => Input.released.Add(key);

		internal static void Attach(GameObject go, Component c)
		{
			c.go = go;
			go.components.Add(c);
			if (c is Behaviour b)
				behaviours.Add(b);
		}

		internal static IEnumerable<Object> SceneObjects() =>
			objects.Where(o => !o.asset && !o.dying && o.activeInHierarchy).SelectMany(o => new Object[] { o }.Concat(o.components));

		static bool Active(Behaviour b) => !b.dying && !b.go.dying && !b.go.asset && b.go.activeInHierarchy;

		/// <summary>Brings the behaviour's messages up to date: Awake once its object is active, then OnEnable/OnDisable as it goes live or not.</summary>
		internal static void Sync(Behaviour b)
		{
			if (!b.awoken && Active(b))
			{
				b.awoken = true;
				Invoke(b, "Awake", null);
			}
			bool want = b.awoken && b.on && Active(b);
			if (want != b.live)
			{
				b.live = want;
				Invoke(b, want ? "OnEnable" : "OnDisable", null);
			}
			if (!Active(b))
				StopCoroutines(b);
		}

		internal static void SyncTree(GameObject root)
		{
			foreach (GameObject go in root.Tree().ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is Behaviour b && !b.destroyed)
						Sync(b);
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo[] found))
			{
				found = new MethodInfo[0];
				for (Type t = type; found.Length == 0 && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name).ToArray();
				methods[(type, name)] = found;
			}
			return found;
		}

		/// <summary>
		/// Calls the target's method of that name taking the value (or, failing that, nothing) when the
		/// value is given, else the parameterless one (or one taking null); logs what it throws.
		/// </summary>
		internal static object Invoke(Component target, string name, object value)
		{
			MethodInfo[] found = Methods(target.GetType(), name);
			if (found.Length == 0)
				return null;
			MethodInfo none = found.FirstOrDefault(m => m.GetParameters().Length == 0);
			MethodInfo one = found.FirstOrDefault(m => m.GetParameters().Length == 1 &&
				(value is null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
			MethodInfo method = value is null ? none ?? one : one ?? none;
			try
			{
				return method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine is null)
				return null;
			if (!Active(owner))
			{
				Debug.LogError("Coroutine not started: '" + owner.name + "' is not active.");
				return null;
			}
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(Behaviour owner)
		{
			foreach (Coroutine c in coroutines)
				if (ReferenceEquals(c.owner, owner))
					c.done = true;
		}

		/// <summary>Runs the coroutine until it yields something to wait for: null or a number (the next frame), WaitForSeconds, a CustomYieldInstruction, a Coroutine; a nested IEnumerator runs inside it.</summary>
		static void Step(Coroutine c)
		{
			c.frame = Time.frameCount;
			while (!c.done)
			{
				if (c.wait is CustomYieldInstruction y && y.keepWaiting || c.wait is Coroutine inner && !inner.done || c.until > now + Slack)
					return;
				c.wait = null;
				IEnumerator top = c.stack.Peek();
				bool more = false;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogError(e);
					c.done = true;
				}
				if (c.done)
					return;
				if (!more)
				{
					c.stack.Pop();
					c.done = c.stack.Count == 0;
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				if (current is WaitForSeconds w)
					c.until = now + w.seconds;
				else
					c.wait = current;
				return;
			}
		}

		internal static void Doom(Object obj, float t)
		{
			if (obj is null)
				return;
			doomed.Add((obj, now + t));
			// A behaviour destroyed with no delay gets no more messages in this frame.
			if (t <= 0f && obj is Behaviour b)
				b.quiet = true;
		}

		/// <summary>Destroys at once: a component gets OnDisable then OnDestroy and leaves its object; a GameObject takes its components and all below it along and leaves its parent.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.dying || obj is Transform)
				return;
			obj.dying = true;
			if (obj is GameObject go)
			{
				GameObject[] tree = go.Tree().ToArray();
				Component[] parts = tree.SelectMany(g => g.components).ToArray();
				foreach (GameObject g in tree)
					g.dying = true;
				foreach (Component c in parts)
					c.dying = true;
				SyncTree(go);
				foreach (Component c in parts)
					if (c is Behaviour b && b.awoken)
						Invoke(b, "OnDestroy", null);
				go.transform.parentT?.children.Remove(go.transform);
				go.transform.parentT = null;
				foreach (Object o in tree.Concat<Object>(parts))
					o.destroyed = true;
				objects.RemoveAll(o => o.destroyed);
				Prefabs.RemoveAll(o => o.destroyed);
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b)
				{
					Sync(b);
					if (b.awoken)
						Invoke(b, "OnDestroy", null);
				}
				c.go.components.Remove(c);
			}
			obj.destroyed = true;
		}

		/// <summary>
		/// Instantiate: a GameObject (or a component's object) is cloned with all below it as a scene
		/// object "&lt;name&gt;(Clone)"; each component's fields are copied, those pointing into the original
		/// tree pointing at the clone's counterparts; arrays and List&lt;T&gt; are copied (their elements
		/// remapped the same way); everything else is shared. Then Awake/OnEnable, in tree order.
		/// </summary>
		internal static Object Clone(Object original)
		{
			if (original == null)
				throw new ArgumentException("The object to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source is null)
				return original.Copy();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, null, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToArray())
				if (pair.Key is Component from && !(from is Transform))
					CopyFields(from, (Component)pair.Value, map);
			SyncTree(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name, false) { self = source.self, layer = source.layer, tag = source.tag };
			Transform from = source.transform, to = go.transform;
			(to.localPosition, to.localScale, to.euler, to.parentT) = (from.localPosition, from.localScale, from.euler, parent);
			parent?.children.Add(to);
			map[source] = go;
			map[from] = to;
			foreach (Component c in source.components.Skip(1))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(go, copy);
				map[c] = copy;
			}
			foreach (Transform child in from.children)
				CloneTree(child.gameObject, to, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour b)
				((Behaviour)to).on = b.on;
			Type type = from.GetType();
			if (!fields.TryGetValue(type, out FieldInfo[] list))
			{
				var found = new List<FieldInfo>();
				for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					found.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
				fields[type] = list = found.ToArray();
			}
			foreach (FieldInfo f in list)
				f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value is Object)
				return map.TryGetValue(value, out object mapped) ? mapped : value;
			Type type = value?.GetType();
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; array.Rank == 1 && !type.GetElementType().IsValueType && i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}
