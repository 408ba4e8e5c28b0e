// Stand-in for Unity's player loop (Unity engine core): the frame (Start, FixedUpdate, Update, coroutines,
// LateUpdate, destroys, scene loads) in Unity's order, with a fixed step of game time a frame. The host
// program drives it (Step) and builds the scenes that SceneManager loads (SceneBuilder).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// Game time a frame takes.
		public const float FrameTime = 0.02f;
		/// Builds the named scene's objects; set by the host.
		public static Action<string> SceneBuilder;
		/// Runs after FixedUpdate each frame (the physics stand-in's step).
		internal static event Action PhysicsStep;
		static EngineHost() { PhysicsWorld.Attach(); }

		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();
		static readonly HashSet<Component> pendingAwake = new HashSet<Component>();
		static readonly List<Component> pendingOrder = new List<Component>();
		static int suspended;
		static bool compactDue;

		/// Runs one frame.
		public static void Step()
		{
			Time.Advance(FrameTime);
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
				{
					mb.started = true;
					if (Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
				}
			CallAll("FixedUpdate");
			PhysicsStep?.Invoke();
			CallAll("Update");
			foreach (Coroutine co in coroutines.ToArray())
				if (co.Ready()) co.Advance();
			coroutines.RemoveAll(co => co.done || co.stopped);
			CallAll("LateUpdate");
			foreach (var pair in destroyQueue.Where(p => p.Value <= Time.time).ToList())
			{
				destroyQueue.Remove(pair);
				if (pair.Key) DestroyNow(pair.Key);
			}
			if (compactDue)
			{
				GameObject.live.RemoveAll(g => g.destroyed);
				behaviours.RemoveAll(mb => mb.destroyed);
				compactDue = false;
			}
			foreach (AsyncOperation op in sceneLoads.ToArray())
			{
				if (op.progress < 0.9f) { op.progress = 0.9f; if (!op.immediate) continue; }
				if (!op.allowSceneActivation) continue;
				sceneLoads.Remove(op);
				LoadNow(op.sceneName, op.mode);
				op.progress = 1f;
				op.isDone = true;
			}
		}

		/// Runs frames for that much game time.
		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime) Step();
		}

		/// Ends every object, scene, coroutine and timer, as a new start of the player.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.live.ToArray())
				if (go && go.transform.parent == null) DestroyNow(go);
			GameObject.live.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			sceneLoads.Clear();
			pendingAwake.Clear();
			pendingOrder.Clear();
			suspended = 0;
			SceneManagement.SceneManager.Clear();
			Analytics.Analytics.SentEvents.Clear();
			Advertisements.Advertisement.Reset();
			Time.Reset();
		}

		static void CallAll(string method)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.isActiveAndEnabled) Call(mb, method);
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static object Call(Component target, string method, params object[] args)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, method), out MethodInfo info))
			{
				for (Type t = type; info == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
				methods[(type, method)] = info;
			}
			if (info == null) return null;
			try { return info.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}

		internal static void Suspend() { suspended++; }

		internal static void Resume()
		{
			if (--suspended > 0) return;
			Component[] ready = pendingOrder.ToArray();
			pendingOrder.Clear();
			pendingAwake.Clear();
			foreach (Component c in ready)
				if (!c.destroyed && c.gameObject.activeInHierarchy) Activate(c);
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			if (suspended > 0) { pendingAwake.Add(c); pendingOrder.Add(c); }
			else if (c.gameObject.activeInHierarchy) Activate(c);
		}

		/// The component's object became active, or the component was enabled.
		internal static void Activate(Component c)
		{
			if (pendingAwake.Contains(c) || !(c is MonoBehaviour mb)) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.onEnabled = true;
				Call(mb, "OnEnable");
			}
		}

		/// The component's object became inactive (its coroutines stop), or the component was disabled.
		internal static void Deactivate(Component c, bool objectInactive = true)
		{
			if (!(c is MonoBehaviour mb)) return;
			if (objectInactive) StopCoroutines(mb, null);
			if (!mb.onEnabled) return;
			mb.onEnabled = false;
			Call(mb, "OnDisable");
		}

		internal static void StartCoroutine(Coroutine co)
		{
			co.Advance();
			if (!co.done) coroutines.Add(co);
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == owner && (routine == null || co.root == routine)) co.stopped = true;
		}

		internal static void ScheduleDestroy(Object obj, float time)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.transform.DetachFromParent();
				go.destroyed = true;
				compactDue = true;
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				Deactivate(mb);
				if (mb.awoken) Call(mb, "OnDestroy");
				compactDue = true;
			}
			c.destroyed = true;
		}

		internal static void QueueSceneLoad(AsyncOperation op) { sceneLoads.Add(op); }

		static void LoadNow(string name, SceneManagement.LoadSceneMode mode)
		{
			if (mode == SceneManagement.LoadSceneMode.Single)
			{
				foreach (GameObject go in GameObject.live.ToArray())
					if (go && go.transform.parent == null && go.sceneName != SceneManagement.SceneManager.DontDestroyOnLoadScene)
						DestroyNow(go);
				SceneManagement.SceneManager.Clear();
			}
			SceneManagement.SceneManager.Loaded(name, mode);
			Suspend();
			try { SceneBuilder?.Invoke(name); }
			finally
			{
				SceneManagement.SceneManager.Built();
				Resume();
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool stopped, done;
		object waitingFor;
		float resumeAt;
		int resumeFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			root = routine;
			stack.Push(routine);
		}

		internal bool Ready()
		{
			if (done || stopped || !owner) return false;
			switch (waitingFor)
			{
				case Coroutine other: return other.done || other.stopped;
				case AsyncOperation op: return op.isDone;
				default: return Time.frameCount >= resumeFrame && Time.time >= resumeAt - 1e-4f;
			}
		}

		internal void Advance()
		{
			waitingFor = null;
			resumeAt = 0;
			while (!stopped)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogError(e); done = true; return; }
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) { done = true; return; }
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) { stack.Push(nested); continue; }
				resumeFrame = Time.frameCount + 1;
				if (current is WaitForSeconds wait) resumeAt = Time.time + wait.seconds;
				else if (current is Coroutine || current is AsyncOperation) waitingFor = current;
				return;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		internal SceneManagement.LoadSceneMode mode;
		internal bool immediate;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float fixedDeltaTime { get { return EngineHost.FrameTime; } }
		/// Game time too, so that runs repeat.
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get; private set; }

		internal static void Advance(float step)
		{
			frameCount++;
			deltaTime = step;
			time += step;
		}

		internal static void Reset() { time = 0; deltaTime = 0; frameCount = 0; }
	}

	public static class Application
	{
		/// The folder named by MARSMINER_DATA, else ./save.
		public static string persistentDataPath
		{
			get { return System.IO.Path.GetFullPath(Environment.GetEnvironmentVariable("MARSMINER_DATA") ?? "save"); }
		}
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isShowingSplashScreen { get { return false; } }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public Scene(string name) { this.name = name; }
		public string name { get; }

		public GameObject[] GetRootGameObjects()
		{
			string scene = name;
			return GameObject.live.Where(g => !g.destroyed && g.sceneName == scene && g.transform.parent == null).ToArray();
		}
	}

	public static class SceneManager
	{
		internal const string DontDestroyOnLoadScene = "DontDestroyOnLoad";
		static readonly List<string> loaded = new List<string>();
		static string building, active;

		internal static string SceneForNewObjects { get { return building ?? active; } }
		public static int sceneCount { get { return loaded.Count; } }
		public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }
		public static Scene GetActiveScene() { return new Scene(active); }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			EngineHost.QueueSceneLoad(new AsyncOperation { sceneName = sceneName, mode = mode, immediate = true });
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation { sceneName = sceneName, mode = mode };
			EngineHost.QueueSceneLoad(op);
			return op;
		}

		internal static void Clear() { loaded.Clear(); active = null; building = null; }

		internal static void Loaded(string name, LoadSceneMode mode)
		{
			loaded.Add(name);
			if (mode == LoadSceneMode.Single || active == null) active = name;
			building = name;
		}

		internal static void Built() { building = null; }
	}
}
