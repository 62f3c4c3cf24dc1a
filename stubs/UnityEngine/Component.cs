// Part of the plain stand-in for the Unity engine: components, behaviours and MonoBehaviour coroutines.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public Animation animation => go.animation;
		public Collider collider => go.collider;
		public Renderer renderer => go.renderer;

		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() where T : Component => go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => go.GetComponentsInChildren<T>(includeInactive);

		internal virtual void Awoken() { }
		internal virtual void Tick(float dt) { }
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain flag in the stub: changing it sends no OnEnable or OnDisable, as Unity
		/// would.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value) =>
			Host.StartRoutine(this, Host.Call(this, methodName, value, value != null) as IEnumerator, methodName);

		public void StopCoroutine(string methodName)
		{
			foreach (var c in Host.routines) if (c.owner == this && c.name == methodName) c.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (var c in Host.routines) if (c.owner == this) c.done = true;
		}
	}
}
