// Part of the plain stand-in for the Unity engine: the host that runs frames, messages, coroutines, destruction and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static string pendingLoad;
		static AsyncOperation pendingOp;
		internal static int frame;

		public static readonly List<string> loadedScenes = new List<string>();
		public static readonly List<Exception> exceptions = new List<Exception>();
		public static event Action<string> SceneLoaded;
		public static bool quit;

		public static void Reset()
		{
			foreach (var go in objects.ToArray()) if (go.transform.parentTransform is null) Kill(go);
			objects.Clear(); routines.Clear(); doomed.Clear(); resources.Clear(); scenes.Clear(); sceneOrder.Clear();
			loadedScenes.Clear(); exceptions.Clear(); Physics.touching.Clear();
			SceneLoaded = null; quit = false; pendingLoad = null; pendingOp = null; frame = 0;
			Time.Reset(); Input.Clear(); Screen.SetResolution(960, 640, true);
			Application.loadedLevelName = ""; Application.loadedLevel = -1;
		}

		public static void Step(float dt = 1f / 30f)
		{
			frame++;
			Time.Advance(dt);
			RunStarts();
			// FixedUpdate runs exactly once per step whatever dt is, while Unity calls it on its
			// own fixed timestep, so zero or several times per frame.
			Broadcast("FixedUpdate");
			Physics.Triggers();
			Broadcast("Update");
			Resume();
			foreach (var go in Live()) foreach (var c in go.components.ToArray()) if (!c.destroyed) c.Tick(Time.deltaTime);
			Broadcast("LateUpdate");
			Bury();
			if (pendingLoad != null) Load();
			Input.Clear();
		}

		public static void Run(int frames, float dt = 1f / 30f)
		{
			for (int i = 0; i < frames && !quit; i++) Step(dt);
		}

		public static void RunFor(float seconds, float dt = 1f / 30f) => Run((int)Math.Ceiling(seconds / dt - 1e-3), dt);

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
			if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
		}

		public static void RegisterResource(string path, Object asset)
		{
			resources[path] = asset;
			if (asset is GameObject go)
			{
				go.asset = true;
				go.transform.parent = null;
			}
		}

		public static void SetTouches(params Touch[] touches) => Input.touchList = touches;
		public static void PressKey(KeyCode key) => Input.keys.Add(key);

		internal static GameObject[] Live() => objects.Where(go => !go.destroyed && go.activeInHierarchy && go.inScene).ToArray();

		/// <summary>
		/// A change of activity only wakes components that were never awoken and, on deactivation,
		/// ends coroutines. Unlike Unity, no OnEnable or OnDisable is sent from here.
		/// </summary>
		internal static void ActiveChanged(GameObject go)
		{
			if (go.activeInHierarchy) Wake(go);
			else foreach (var r in routines) if (!r.owner.go.activeInHierarchy) r.done = true;
		}

		internal static void Wake(GameObject go)
		{
			if (go.destroyed || !go.activeInHierarchy || !go.inScene) return;
			foreach (var c in go.components.ToArray()) if (!c.awoken && !c.destroyed) Awaken(c);
			foreach (var t in go.transform.children.ToArray()) Wake(t.gameObject);
		}

		internal static void Awaken(Component c)
		{
			c.awoken = true;
			if (c is MonoBehaviour) Call(c, "Awake");
			else c.Awoken();
		}

		static void RunStarts()
		{
			for (bool again = true; again;)
			{
				again = false;
				foreach (var go in Live())
					foreach (var c in go.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken && !mb.started && mb.enabled && !mb.destroyed && go.activeInHierarchy)
						{
							mb.started = again = true;
							if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
						}
			}
		}

		static void Broadcast(string message)
		{
			foreach (var go in Live())
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.started && mb.enabled && !mb.destroyed && go.activeInHierarchy) Call(mb, message);
		}

		// Finds the first method of that name declared from the most derived class down to the game's base classes.
		internal static object Call(Component c, string name, object arg = null, bool hasArg = false)
		{
			var key = (c.GetType(), name, hasArg);
			if (!methods.TryGetValue(key, out var m))
			{
				for (var t = c.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					var found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && !x.IsAbstract && !x.IsGenericMethodDefinition).ToList();
					m = found.FirstOrDefault(x => x.GetParameters().Length == (hasArg ? 1 : 0)) ?? found.FirstOrDefault();
				}
				methods[key] = m;
			}
			if (m == null) return null;
			var ps = m.GetParameters();
			// As in Unity, a message's argument must already be of the parameter's type: no conversion.
			if (hasArg && arg != null && ps.Length > 0 && !ps[0].ParameterType.IsInstanceOfType(arg))
			{
				Report(new ArgumentException("Failed to call function " + name + " of class " + c.GetType().Name));
				return null;
			}
			var args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				args[i] = i == 0 && hasArg ? arg : ps[i].HasDefaultValue ? ps[i].DefaultValue
					: ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
			try { return m.Invoke(c, args); }
			catch (Exception e) { Report(e is TargetInvocationException t ? t.InnerException : e); return null; }
		}

		static void Report(Exception e)
		{
			exceptions.Add(e);
			Debug.LogError(e);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var co = new Coroutine { owner = owner, name = name, done = true };
			if (routine == null) return co;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return co;
			}
			co.done = false;
			co.stack.Push(routine);
			routines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.frame = frame;
			while (!co.done)
			{
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.done = true; break; }
				if (co.done) break;
				if (!more)
				{
					co.stack.Pop();
					co.done = co.stack.Count == 0;
					continue;
				}
				if (top.Current is IEnumerator inner) { co.stack.Push(inner); continue; }
				co.wait = top.Current;
				co.until = Time.now + (co.wait is WaitForSeconds w ? w.seconds : 0f);
				break;
			}
		}

		static void Resume()
		{
			foreach (var co in routines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				// Any other yielded value, including Unity's WaitForEndOfFrame and
				// WaitForFixedUpdate, resumes here right after Update. Unity resumes those after
				// rendering and after FixedUpdate instead.
				bool ready = co.wait switch
				{
					WaitForSeconds _ => Time.now >= co.until,
					Coroutine c => c.done,
					AsyncOperation a => a.isDone,
					_ => true
				};
				if (ready && co.frame < frame) Advance(co);
			}
			routines.RemoveAll(c => c.done);
		}

		static void Bury()
		{
			while (doomed.Count > 0)
			{
				var list = doomed.ToArray();
				doomed.Clear();
				foreach (var o in list) Kill(o);
			}
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			switch (o)
			{
				case GameObject go:
					foreach (var c in go.components.ToArray()) Finish(c);
					foreach (var t in go.transform.children.ToArray()) Kill(t.gameObject);
					go.transform.parentTransform?.children.Remove(go.transform);
					go.destroyed = true;
					objects.Remove(go);
					break;
				case Component c: Finish(c); c.go.components.Remove(c); break;
			}
		}

		static void Finish(Component c)
		{
			if (c is MonoBehaviour && c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
		}

		internal static AsyncOperation RequestLoad(string name)
		{
			pendingLoad = name;
			return pendingOp = new AsyncOperation();
		}

		static void Load()
		{
			string name = pendingLoad;
			var op = pendingOp;
			pendingLoad = null;
			foreach (var go in objects.ToArray()) if (!go.destroyed && go.transform.parentTransform is null && !go.asset) Kill(go);
			Bury();
			routines.RemoveAll(c => c.owner.destroyed);
			Physics.touching.Clear();
			Application.loadedLevelName = name;
			Application.loadedLevel = sceneOrder.IndexOf(name);
			loadedScenes.Add(name);
			if (scenes.TryGetValue(name, out var build)) build();
			op.readyFrame = frame;
			SceneLoaded?.Invoke(name);
		}
	}
}
