// Stand-in for Unity's player loop: the host API (frames on a simulated clock, scene roots, reset) and the engine's bookkeeping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public static float step = 1f / 30f;
		public static Action<string> sceneLoader;
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static int tick;
		internal static int gameCalls;
		static bool inFrame;
		static string pendingLevel;
		static AsyncOperation pendingOp;
		static readonly Dictionary<(Type, string), MethodInfo> lifecycle = new Dictionary<(Type, string), MethodInfo>();

		public static IEnumerable<GameObject> Roots => objects.FindAll(go => go.transform.parentValue == null && !go.asset && !go.destroyedFlag && go.activeSelfValue);

		public static GameObject CreateSceneObject(string name) => new GameObject(name) { blank = true };
		public static void MarkAbsent<T>(GameObject go) where T : Component => go.absent.Add(typeof(T));

		/// <summary>
		/// Each frame here calls only Start, Update and LateUpdate, with invokes and coroutines run
		/// between them; Unity also runs FixedUpdate and OnGUI, which this loop never calls.
		/// </summary>
		public static void Frame()
		{
			inFrame = true;
			tick++;
			Time.Advance(step);
			Input.BeginFrame();
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.FindAll(o => o.activeInHierarchy))
			{
				list.AddRange(go.components.OfType<MonoBehaviour>());
			}
			foreach (MonoBehaviour mb in list)
			{
				StartIfNew(mb);
			}
			foreach (MonoBehaviour mb in list)
			{
				if (StartIfNew(mb))
				{
					Call(mb, "Update");
				}
			}
			RunInvokes();
			RunCoroutines(false);
			foreach (MonoBehaviour mb in list)
			{
				if (mb.startDone && mb.isActiveAndEnabled && !mb.destroyedFlag)
				{
					Call(mb, "LateUpdate");
				}
			}
			tick++;
			RunCoroutines(true);
			RunDestroys();
			if (pendingLevel != null)
			{
				LoadNow(pendingLevel, pendingOp);
			}
			inFrame = false;
		}

		public static void Run(float seconds)
		{
			double end = Time.realValue + seconds - 1e-6;
			while (Time.realValue < end && step > 0f)
			{
				Frame();
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parentValue == null)
				{
					DestroyNow(go);
				}
			}
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			exceptions.Clear();
			pendingLevel = null;
			pendingOp = null;
			inFrame = false;
			tick = 0;
			gameCalls = 0;
			Time.Reset();
			Input.Reset();
			Application.Reset();
			Resources.Reset();
			Random.seed = 0;
			AudioListener.volume = 1f;
		}

		static bool StartIfNew(MonoBehaviour mb)
		{
			if (mb.destroyedFlag || !mb.isActiveAndEnabled)
			{
				return false;
			}
			if (!mb.startDone)
			{
				mb.startDone = true;
				Call(mb, "Start");
			}
			return !mb.destroyedFlag && mb.isActiveAndEnabled;
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.OrderBy(i => i.due).ToArray())
			{
				if (invokes.Contains(inv) && inv.due <= Time.timeValue + 1e-6)
				{
					invokes.Remove(inv);
					if (inv.owner != null)
					{
						Messages.Invoke(inv.owner, inv.method, null, false, out bool found);
					}
				}
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner == null)
				{
					c.done = true;
				}
				if (c.Ready(endOfFrame))
				{
					c.Step();
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> p in destroyQueue.ToArray())
			{
				if (p.Value <= Time.time + 1e-5f)
				{
					destroyQueue.Remove(p);
					DestroyNow(p.Key);
				}
			}
		}

		internal static void LoadLevel(string name, AsyncOperation op)
		{
			if (inFrame || gameCalls > 0)
			{
				if (pendingOp != null)
				{
					pendingOp.isDone = true;
				}
				pendingLevel = name;
				pendingOp = op;
				return;
			}
			LoadNow(name, op);
		}

		static void LoadNow(string name, AsyncOperation op)
		{
			pendingLevel = null;
			pendingOp = null;
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyedFlag && go.transform.parentValue == null && !go.asset && !go.dontDestroy)
				{
					DestroyNow(go);
				}
			}
			Application.SetLevel(name);
			try
			{
				sceneLoader?.Invoke(name);
			}
			catch (Exception ex)
			{
				Report(ex);
			}
			if (op != null)
			{
				op.isDone = true;
			}
		}

		internal static void Sync(GameObject go)
		{
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				if (c is Behaviour b && !b.destroyedFlag && !go.destroyedFlag)
				{
					b.Sync(active);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Sync(child.gameObject);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyedFlag)
			{
				return;
			}
			if (obj is GameObject go)
			{
				Leave(go);
				go.transform.parentValue?.children.Remove(go.transform);
				go.transform.parentValue = null;
				MarkDestroyed(go);
				objects.RemoveAll(o => o.destroyedFlag);
			}
			else if (obj is Transform tr)
			{
				// Unity refuses to destroy a Transform on its own and logs an error; this stub
				// destroys the whole GameObject instead.
				DestroyNow(tr.gameObject);
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b)
				{
					Leave(b);
				}
				c.hostObject.components.Remove(c);
				c.destroyedFlag = true;
			}
			else
			{
				obj.destroyedFlag = true;
			}
		}

		static void Leave(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is Behaviour b)
				{
					Leave(b);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Leave(child.gameObject);
			}
		}

		static void Leave(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (b.enableDone)
			{
				b.enableDone = false;
				if (mb != null)
				{
					Call(mb, "OnDisable");
				}
			}
			if (b.awakeDone && mb != null)
			{
				b.awakeDone = false;
				Call(mb, "OnDestroy");
			}
			if (mb != null)
			{
				mb.StopAllCoroutines();
				mb.CancelInvoke();
			}
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyedFlag = true;
			foreach (Component c in go.components)
			{
				c.destroyedFlag = true;
			}
			foreach (Transform child in go.transform.children)
			{
				MarkDestroyed(child.gameObject);
			}
		}

		internal static Object[] FindAll(Type type, bool includeInactive)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in objects.FindAll(o => o.InScene && (includeInactive || o.activeInHierarchy)))
			{
				list.AddRange(new Object[] { go }.Concat(go.components).Where(o => type.IsInstanceOfType(o) && !o.destroyedFlag));
			}
			Type element = typeof(Object).IsAssignableFrom(type) ? type : typeof(Object);
			Object[] array = (Object[])Array.CreateInstance(element, list.Count);
			list.CopyTo(array);
			return array;
		}

		internal static void Call(MonoBehaviour mb, string name)
		{
			if (!lifecycle.TryGetValue((mb.GetType(), name), out MethodInfo m))
			{
				for (Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				}
				lifecycle[(mb.GetType(), name)] = m;
			}
			if (m == null)
			{
				return;
			}
			object result = null;
			gameCalls++;
			try
			{
				result = m.Invoke(mb, null);
			}
			catch (TargetInvocationException ex)
			{
				Report(ex.InnerException ?? ex);
			}
			finally
			{
				gameCalls--;
			}
			// Unity runs Start as a coroutine when it returns an IEnumerator, but not Update or
			// LateUpdate; here the result of every method called through Call is started as a
			// coroutine.
			if (result is IEnumerator routine)
			{
				mb.StartCoroutine(routine);
			}
		}

		internal static void Report(Exception ex)
		{
			exceptions.Add(ex);
			Debug.LogException(ex);
		}
	}
}
