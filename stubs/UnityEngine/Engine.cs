// Stand-in for Unity: the frame loop that the host drives. Scenes are built by the host's own code;
// each frame runs Start, FixedUpdate with the physics step, Update, invokes and coroutines, in scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;

		/// The scenes, in build order: each name with the code that builds it.
		public static readonly List<KeyValuePair<string, Action>> Levels = new List<KeyValuePair<string, Action>>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<Repeat> invokes = new List<Repeat>();
		internal static double now;
		internal static int pendingLevel = -1;
		static double fixedTime;
		static bool loading;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public double until;
		}

		internal class Repeat
		{
			public MonoBehaviour owner;
			public string method;
			public double next;
			public float rate;
		}

		/// The scene's objects, prefabs and inactive ones included.
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		/// Keeps a built object out of the scene, as a template for Instantiate.
		public static void MakePrefab(GameObject template)
		{
			template.prefab = true;
		}

		/// Drops the scene's objects and builds the scene of that index.
		public static void LoadLevel(int index)
		{
			foreach(GameObject go in objects)
			{
				go.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			invokes.Clear();
			Physics.touching.Clear();
			pendingLevel = -1;
			Application.loadedLevel = index;
			loading = true;
			Levels[index].Value();
			loading = false;
			foreach(GameObject go in objects.ToArray())
				if(!go.transform.parent)
					Activate(go);
		}

		/// Runs one frame of FrameTime seconds.
		public static void Frame()
		{
			float delta = FrameTime * Time.timeScale;
			Time.deltaTime = delta;
			now += delta;
			fixedTime += delta;
			while(fixedTime >= FrameTime - 1e-6)
			{
				fixedTime -= FrameTime;
				Each("FixedUpdate");
				Physics.Step();
			}
			Each("Update");
			foreach(Repeat r in invokes.ToArray())
			{
				while(invokes.Contains(r) && now >= r.next - 1e-6)
				{
					r.next += r.rate;
					Call(r.owner, r.method);
				}
			}
			foreach(Routine r in routines.ToArray())
				if(routines.Contains(r) && now >= r.until - 1e-6)
					Resume(r);
			Input.touches = new Touch[0];
			Input.down.Clear();
			foreach(GameObject go in doomed)
				Remove(go);
			doomed.Clear();
			routines.RemoveAll(r => r.owner.destroyed);
			invokes.RemoveAll(r => r.owner.destroyed);
			if(pendingLevel >= 0)
				LoadLevel(pendingLevel);
		}

		/// The app is left (true) or come back to (false).
		public static void Pause(bool paused)
		{
			foreach(MonoBehaviour m in Running())
				Call(m, "OnApplicationPause", paused);
		}

		static void Remove(GameObject go)
		{
			foreach(Transform child in go.transform.children.ToArray())
				Remove(child.gameObject);
			go.destroyed = true;
			go.components.ForEach(c => c.destroyed = true);
			go.transform.SetParent(null);
			objects.Remove(go);
		}

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach(GameObject go in objects.ToArray())
				if(go.activeInHierarchy)
					foreach(Component c in go.components)
						if(c is MonoBehaviour && ((MonoBehaviour)c).enabled)
							list.Add((MonoBehaviour)c);
			return list;
		}

		/// Start before a behaviour's first update, then the message to each running behaviour.
		static void Each(string message)
		{
			foreach(MonoBehaviour m in Running())
			{
				if(!m.started && m.gameObject.activeInHierarchy && m.enabled)
				{
					m.started = true;
					Call(m, "Start");
				}
			}
			foreach(MonoBehaviour m in Running())
				if(m.started && m.gameObject.activeInHierarchy && m.enabled)
					Call(m, message);
		}

		/// Awake on first activation, OnEnable on each, for the object and its active children.
		internal static void Activate(GameObject go)
		{
			if(loading || !go.activeInHierarchy)
				return;
			foreach(Component c in go.components.ToArray())
				Enable(c);
			foreach(Transform child in go.transform.children.ToArray())
				Activate(child.gameObject);
		}

		internal static void Enable(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if(loading || ReferenceEquals(m, null) || !c.gameObject.activeInHierarchy)
				return;
			if(!m.awoken)
			{
				m.awoken = true;
				Call(m, "Awake");
			}
			if(m.enabled)
				Call(m, "OnEnable");
		}

		/// Coroutines stop when their object is switched off.
		internal static void Deactivated()
		{
			routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
		}

		internal static void Resume(Routine r)
		{
			bool more = false;
			try
			{
				more = r.body.MoveNext();
			}
			catch(Exception e)
			{
				Debug.LogError(e);
			}
			if(!more)
			{
				routines.Remove(r);
				return;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.until = now + (wait != null ? wait.seconds : 0);
		}

		/// Calls a method of that name and argument count, whatever its access. False where there is none.
		internal static bool Call(Component target, string name, params object[] args)
		{
			Type type = target.GetType();
			string key = type.FullName + "." + name + "/" + args.Length;
			MethodInfo method;
			if(!methods.TryGetValue(key, out method))
			{
				for(Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
						m => m.Name == name && m.GetParameters().Length == args.Length);
				methods[key] = method;
			}
			if(method == null)
				return false;
			try
			{
				method.Invoke(target, args);
			}
			catch(TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			return true;
		}
	}
}
