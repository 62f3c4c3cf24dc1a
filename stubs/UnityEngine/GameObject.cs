// Part of the plain stand-in for the Unity engine: game objects, their components, activation and lookup.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true, asset;
		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
			Host.objects.Add(this);
		}

		public bool active
		{
			get => self;
			set { if (self != value) { self = value; Host.ActiveChanged(this); } }
		}

		public bool activeInHierarchy => self && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		internal bool inScene => !transform.root.gameObject.asset;

		public void SetActiveRecursively(bool state)
		{
			SetSelf(transform, state);
			Host.ActiveChanged(this);
		}

		static void SetSelf(Transform t, bool state)
		{
			t.gameObject.self = state;
			foreach (var c in t.children) SetSelf(c, state);
		}

		internal Component Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			return c;
		}

		internal Component AddComponent(Type type)
		{
			var c = Attach((Component)Activator.CreateInstance(type, true));
			if (activeInHierarchy && inScene) Host.Awaken(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(string className)
		{
			if (!typesByName.TryGetValue(className, out var type))
				typesByName[className] = type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
					.FirstOrDefault(t => (t.Name == className || t.FullName == className) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
			if (type != null) return AddComponent(type);
			Debug.LogError("AddComponent: no component class named '" + className + "'");
			return null;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var list = new List<T>();
			Collect(transform, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject.components.OfType<T>());
			foreach (var c in t.children) Collect(c, includeInactive, list);
		}

		public Animation animation => GetComponent<Animation>();
		public Camera camera => GetComponent<Camera>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();

		/// <summary>
		/// Unlike Unity, no error is logged when no component has the method, and the message still
		/// reaches an inactive object, which Unity skips.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) Host.Call(mb, methodName, value, true);
		}

		public static GameObject Find(string name)
		{
			var parts = name.Split('/');
			string rest = string.Join("/", parts.Skip(1));
			foreach (var go in Host.Live())
			{
				if (go.name != parts[0]) continue;
				var t = parts.Length == 1 ? go.transform : go.transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, where Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live().Where(go => go.tag == tag).ToArray();
	}
}
