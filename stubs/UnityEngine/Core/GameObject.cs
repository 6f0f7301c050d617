// Stand-in for Unity's engine core: GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Layer and tag values are accepted here without Unity's checks, and a message with no
	/// receiver is silently skipped.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool asset, self = true;

		/// <summary>A scene object, or an asset while Engine.BuildingPrefabs is set.</summary>
		public GameObject(string name) : this(name, Engine.BuildingPrefabs)
		{
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			this.asset = asset;
			Engine.objects.Add(this);
			Engine.Attach(this, new Transform());
		}

		public GameObject gameObject => this;

		public Transform transform => (Transform)components[0];

		/// <summary>
		/// Any int is kept here, unlike Unity, which accepts only layers 0 to 31 and logs an error
		/// for others.
		/// </summary>
		public int layer { get; set; }

		/// <summary>
		/// Any string is accepted here, unlike Unity, which throws when the tag is not defined in
		/// the tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public bool activeSelf => self;

		public bool activeInHierarchy => self && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);

		public bool active
		{
			get { return self; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (self == value)
				return;
			self = value;
			Engine.SyncTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			Engine.Attach(this, component);
			if (component is Behaviour behaviour)
				Engine.Sync(behaviour);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public T GetComponentInChildren<T>() => InChildren(false).OfType<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren(includeInactive).OfType<T>().ToArray();

		/// <summary>Calls the method on every MonoBehaviour here, with the value when it takes one; nothing when none has it.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// No receiver gives no log here, unlike Unity, whose default SendMessage options log
			// an error when no component has the method.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour)
					Engine.Invoke(c, methodName, value);
		}

		/// <summary>An active scene object by name, or by a path "root/child/..." from a root object.</summary>
		public static GameObject Find(string name)
		{
			var scene = Engine.objects.Where(o => !o.asset && !o.dying && o.activeInHierarchy);
			if (!name.Contains('/'))
				return scene.FirstOrDefault(o => o.name == name);
			string[] parts = name.TrimStart('/').Split('/', 2);
			var roots = scene.Where(o => o.transform.parentT is null && o.name == parts[0]);
			if (parts.Length == 1)
				return roots.FirstOrDefault();
			return roots.Select(o => o.transform.Find(parts[1])).FirstOrDefault(t => t is not null && t.gameObject.activeInHierarchy)?.gameObject;
		}

		/// <summary>This object and all below it, parents before children.</summary>
		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject g in child.gameObject.Tree())
					yield return g;
		}

		IEnumerable<Component> InChildren(bool includeInactive) =>
			Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components);
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;

		public Transform transform => go.transform;

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public T GetComponent<T>() => go.GetComponent<T>();

		public Component GetComponent(Type type) => go.GetComponent(type);

		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		internal bool on = true, awoken, started, live, quiet;

		/// <summary>A disabled behaviour gets no Start/Update/LateUpdate; a change sends OnEnable/OnDisable.</summary>
		public bool enabled
		{
			get { return on; }
			set
			{
				on = value;
				Engine.Sync(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

		/// <summary>Starts the coroutine method of that name (any access), given the value when it takes one.</summary>
		public Coroutine StartCoroutine(string methodName, object value = null) =>
			Engine.StartCoroutine(this, Engine.Invoke(this, methodName, value) as IEnumerator);

		public static void print(object message) => Debug.Log(message);
	}
}
