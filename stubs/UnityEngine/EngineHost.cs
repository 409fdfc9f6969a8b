// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): the frame loop.
//
// The host's own surface (not Unity's): EngineHost.Step(frames), EngineHost.Run(seconds) and
// EngineHost.Reset() between tests; pointer presses are fed through EngineHost.Press/Move/Release
// (Input.cs). Script exceptions are logged, as Unity does, and kept in EngineHost.Exceptions.
//
// One frame: time advances by FrameSeconds; input and OnMouse messages; Start for new scripts;
// FixedUpdate; 2D physics; UI pointer events; Update; coroutines and Invoke calls; LateUpdate;
// visibility and audio; WaitForEndOfFrame coroutines; objects whose Destroy time has come.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		/// <summary>
		/// Every frame lasts exactly this long and FixedUpdate runs once in each, whereas Unity
		/// frames vary in length and FixedUpdate may run zero or several times per frame.
		/// </summary>
		public const float FrameSeconds = 0.02f;
		public static readonly List<Exception> Exceptions = new List<Exception>();

		static readonly List<GameObject> gameObjects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		internal class PendingInvoke
		{
			public string methodName;
			public float at;
			public float repeat;
		}

		static partial void InputFrame();
		static partial void PhysicsFrame();
		static partial void UIFrame();
		static partial void RenderFrame();
		static partial void AudioFrame();
		static partial void ResetInput();
		static partial void ResetPhysics();
		static partial void ResetUI();
		static partial void ResetAudio();

		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
		}
		public static void Run(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameSeconds));
			Step(frames);
		}

		public static void Reset()
		{
			foreach (GameObject go in gameObjects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			gameObjects.Clear();
			destroyQueue.Clear();
			Exceptions.Clear();
			Time.Reset();
			Random.InitState(Random.DefaultSeed);
			PlayerPrefs.Reload();
			ResetInput();
			ResetPhysics();
			ResetUI();
			ResetAudio();
		}

		static void Frame()
		{
			Time.frames++;
			// Only deltaTime is scaled: timeScale 0.5 gives a delta of 0.01. FixedUpdate below
			// still runs when timeScale is 0, unlike Unity, which stops calling FixedUpdate then.
			Time.deltaValue = FrameSeconds * Time.timeScale;
			Time.timeValue += Time.deltaValue;
			Time.unscaledValue += FrameSeconds;

			InputFrame();
			RunStarts();
			foreach (MonoBehaviour mb in Running()) CallMessage(mb, "FixedUpdate", null, false);
			PhysicsFrame();
			ResumeCoroutines(typeof(WaitForFixedUpdate));
			UIFrame();
			RunStarts();
			foreach (MonoBehaviour mb in Running()) CallMessage(mb, "Update", null, false);
			ResumeCoroutines(null);
			RunInvokes();
			foreach (MonoBehaviour mb in Running()) CallMessage(mb, "LateUpdate", null, false);
			RenderFrame();
			AudioFrame();
			ResumeCoroutines(typeof(WaitForEndOfFrame));
			// Delayed destruction happens last, after the WaitForEndOfFrame coroutines. Unity
			// finishes it before rendering, so end-of-frame coroutines here still see objects that
			// Unity would already have removed.
			ProcessDestroyQueue();
		}

		// ---- registries ----
		internal static void Register(GameObject go) { gameObjects.Add(go); }
		internal static GameObject[] AllGameObjects() { return gameObjects.ToArray(); }

		static List<MonoBehaviour> AllBehaviours()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject go in gameObjects)
				foreach (Component c in go.components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed) all.Add(mb);
				}
			return all;
		}
		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> all = AllBehaviours();
			all.RemoveAll(mb => !mb.started || !mb.enabledValue || !mb.gameObject.activeInHierarchy);
			return all;
		}
		static void RunStarts()
		{
			foreach (MonoBehaviour mb in AllBehaviours())
			{
				if (mb.started || !mb.awoken || mb.destroyed || !mb.enabledValue || !mb.gameObject.activeInHierarchy) continue;
				mb.started = true;
				CallMessage(mb, "Start", null, false);
			}
		}

		// ---- lifecycle ----
		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || !c.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			CallMessage(mb, "Awake", null, false);
			if (mb.enabledValue && !mb.destroyed) CallMessage(mb, "OnEnable", null, false);
		}

		internal static void Activate(GameObject root, bool active)
		{
			if (active != root.activeInHierarchy) return;
			List<MonoBehaviour> touched = new List<MonoBehaviour>();
			Collect(root, touched);
			foreach (MonoBehaviour mb in touched)
			{
				if (mb.destroyed) continue;
				if (active)
				{
					if (!mb.awoken) { mb.awoken = true; CallMessage(mb, "Awake", null, false); }
					if (mb.enabledValue && !mb.destroyed && mb.gameObject.activeInHierarchy) CallMessage(mb, "OnEnable", null, false);
				}
				else
				{
					mb.StopAllCoroutines();
					if (mb.enabledValue && mb.awoken) CallMessage(mb, "OnDisable", null, false);
				}
			}
		}
		static void Collect(GameObject go, List<MonoBehaviour> into)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) into.Add(mb);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Collect(child.gameObject, into);
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			CallMessage(mb, value ? "OnEnable" : "OnDisable", null, false);
		}

		internal static void QueueDestroy(Object obj, float at)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, at));
		}
		static void ProcessDestroyQueue()
		{
			foreach (KeyValuePair<Object, float> entry in destroyQueue.ToArray())
			{
				if (entry.Value > Time.timeValue + 0.0001f) continue;
				destroyQueue.Remove(entry);
				if (!entry.Key.destroyed) DestroyNow(entry.Key);
			}
		}
		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				if (go.activeInHierarchy) Activate(go, false);
				DestroyTree(go);
				go.transform.SetParentRaw(null);
			}
			else if (comp != null)
			{
				// Destroying a Transform here destroys its whole GameObject. Unity instead refuses
				// to destroy a Transform component and logs an error.
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null && mb.awoken)
				{
					if (mb.enabledValue && mb.gameObject.activeInHierarchy) CallMessage(mb, "OnDisable", null, false);
					mb.StopAllCoroutines();
					mb.CancelInvoke();
					CallMessage(mb, "OnDestroy", null, false);
				}
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
			}
			else obj.destroyed = true;
		}
		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					mb.StopAllCoroutines();
					mb.CancelInvoke();
					if (mb.awoken) CallMessage(mb, "OnDestroy", null, false);
				}
				c.destroyed = true;
			}
			go.destroyed = true;
			gameObjects.Remove(go);
		}

		// ---- messages ----
		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}

		// Calls the message method of that name, with the argument if it takes one. A method that returns
		// IEnumerator is started as a coroutine, as Unity does. Returns whether the script has the method.
		internal static bool CallMessage(MonoBehaviour mb, string name, object arg, bool argGiven)
		{
			MethodInfo[] methods = Methods(mb.GetType(), name);
			if (methods.Length == 0) return false;
			MethodInfo chosen = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { chosen = m; break; }
				if (ps.Length == 0 && chosen == null) chosen = m;
			}
			if (chosen == null) return false;
			object result = Invoke(mb, chosen, chosen.GetParameters().Length == 1 ? new object[] { arg } : null);
			IEnumerator routine = result as IEnumerator;
			if (routine != null && !mb.destroyed && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
			return true;
		}
		internal static IEnumerator CallRoutine(MonoBehaviour mb, string name, object arg)
		{
			foreach (MethodInfo m in Methods(mb.GetType(), name))
			{
				if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
				object[] args = m.GetParameters().Length == 1 ? new object[] { arg } : null;
				return Invoke(mb, m, args) as IEnumerator;
			}
			return null;
		}
		static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); return null; }
		}
		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		// ---- coroutines and Invoke ----
		internal static void Advance(Coroutine c)
		{
			c.lastFrame = Time.frames;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Report(e); c.Stop(); return; }
				if (c.done) return;
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { c.Stop(); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator && !(y is CustomYieldInstruction)) { c.stack.Push((IEnumerator)y); continue; }
				c.waitingFor = y;
				WaitForSeconds wait = y as WaitForSeconds;
				if (wait != null) c.resumeAt = Time.timeValue + wait.seconds;
				return;
			}
		}

		static bool Ready(Coroutine c, Type phase)
		{
			object y = c.waitingFor;
			if (phase != null) return y != null && y.GetType() == phase;
			if (y is WaitForEndOfFrame || y is WaitForFixedUpdate) return false;
			if (c.lastFrame == Time.frames) return false;
			if (y is WaitForSeconds) return Time.timeValue + 0.0001f >= c.resumeAt;
			Coroutine inner = y as Coroutine;
			if (inner != null) return inner.done;
			CustomYieldInstruction custom = y as CustomYieldInstruction;
			if (custom != null) return !custom.keepWaiting;
			return true;
		}

		static void ResumeCoroutines(Type phase)
		{
			foreach (MonoBehaviour mb in AllBehaviours())
				foreach (Coroutine c in mb.coroutines.ToArray())
				{
					if (c.done || mb.destroyed) continue;
					if (Ready(c, phase)) Advance(c);
				}
		}

		static void RunInvokes()
		{
			foreach (MonoBehaviour mb in AllBehaviours())
				foreach (PendingInvoke inv in mb.invokes.ToArray())
				{
					if (mb.destroyed || !mb.invokes.Contains(inv) || inv.at > Time.timeValue + 0.0001f) continue;
					if (inv.repeat > 0f) inv.at += inv.repeat;
					else mb.invokes.Remove(inv);
					if (!CallMessage(mb, inv.methodName, null, false))
						Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + inv.methodName + " couldn't be called.");
				}
		}
	}
}
