// Host API for the engine stand-in (not Unity API): the frame loop, scenes, resources, input feed, and the life cycle,
// messages, coroutines and Invoke that Unity's player runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>
		/// Every frame adds exactly this much, times timeScale, to game time. In Unity, a frame's
		/// length follows real elapsed time.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		public static Action<string> Log = Console.WriteLine;
		public static bool QuitRequested { get; internal set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static readonly List<string> sceneNames = new List<string>();
		internal static int loadedLevel = -1, pendingLevel = -1, deferDepth;
		static readonly List<ScriptableObject> assets = new List<ScriptableObject>();
		static readonly List<Action> sceneBuilds = new List<Action>();
		static List<AsyncOperation> pendingOps = new List<AsyncOperation>();
		static List<Component> pending = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static long frame, tick;
		static bool dirty;
		const double Epsilon = 1e-6;

		sealed class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public double due;
			public float rate;
			public bool done;
		}

		// ---- host API ----

		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components)
					c.destroyed = c.stale = true;
			}
			foreach (ScriptableObject a in assets)
				a.destroyed = true;
			foreach (Object r in resources.Values)
				r.destroyed = true;
			foreach (Coroutine co in coroutines)
				co.done = true;
			objects.Clear();
			behaviours.Clear();
			colliders.Clear();
			cameras.Clear();
			assets.Clear();
			resources.Clear();
			sceneNames.Clear();
			sceneBuilds.Clear();
			pendingOps.Clear();
			pending.Clear();
			coroutines.Clear();
			invokes.Clear();
			doomed.Clear();
			loadedLevel = pendingLevel = -1;
			deferDepth = 0;
			frame = tick = 0;
			Time.now = Time.realNow = 0;
			Time.timeScale = 1f;
			QuitRequested = false;
			Input.Reset();
			Physics.Reset();
			PlayerPrefs.Reload();
			Social.Reset();
		}

		public static void RegisterScene(string name, Action build)
		{
			sceneNames.Add(name);
			sceneBuilds.Add(build);
		}

		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

		// An object outside the scene: no messages, not found by Find*/FindObjectOfType, copied by Instantiate.
		public static GameObject CreatePrefab(string name, Transform parent = null)
		{
			GameObject g = new GameObject(name, true);
			if (parent != null)
				g.transformValue.parent = parent;
			return g;
		}

		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames; i++)
				Frame();
		}

		public static void KeyDown(KeyCode key) { Input.Press(key); }

		public static void SetTouch(int finger, Vector2 position, bool down)
		{
			if (down)
				Input.touches[finger] = position;
			else
				Input.touches.Remove(finger);
		}

		public static IEnumerable<GameObject> SceneObjects() { return objects.FindAll(g => !g.destroyed && !g.isPrefab); }

		// One simulated frame.
		public static void Frame()
		{
			frame++;
			Input.NextFrame();
			if (Time.timeScale > 0f)
			{
				// Here FixedUpdate and the physics step run exactly once per frame while timeScale
				// is above zero. Unity instead runs as many fixed steps as fit the elapsed time,
				// which can be none or several in one frame.
				Each(Message.FixedUpdate);
				Physics.Step();
				Resume(Coroutine.Wait.FixedUpdate);
			}
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.live && !b.started)
				{
					b.started = true;
					Call(b, "Start", null, false, true);
				}
			}
			Each(Message.Update);
			Resume(Coroutine.Wait.Frame);
			RunInvokes();
			Each(Message.LateUpdate);
			// As in Unity: what Destroy marked is gone before rendering, so before WaitForEndOfFrame resumes.
			DestroyDue();
			Resume(Coroutine.Wait.EndOfFrame);
			if (pendingLevel >= 0)
				LoadPending();
			Time.now += FrameTime * Time.timeScale;
			Time.realNow += FrameTime;
			coroutines.RemoveAll(co => co.done);
			invokes.RemoveAll(inv => inv.done);
			if (dirty)
			{
				dirty = false;
				objects.RemoveAll(g => g.destroyed);
				behaviours.RemoveAll(b => b.destroyed || b.go.isPrefab);
				colliders.RemoveAll(c => c.destroyed || c.go.isPrefab);
				cameras.RemoveAll(c => c.destroyed || c.go.isPrefab);
			}
		}

		enum Message { FixedUpdate, Update, LateUpdate }

		// The per-frame message to every started, enabled script on an active object.
		static void Each(Message message)
		{
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (!b.live || !b.started)
					continue;
				if (b.perFrame == null)
					b.perFrame = PerFrame(b.GetType());
				Receiver r = b.perFrame[(int)message];
				if (r != none)
					Invoke(b, r, null, false, true);
			}
		}

		static readonly Dictionary<Type, Receiver[]> perFrame = new Dictionary<Type, Receiver[]>();

		static Receiver[] PerFrame(Type type)
		{
			Receiver[] r;
			if (!perFrame.TryGetValue(type, out r))
				perFrame[type] = r = new[] { Lookup(type, "FixedUpdate"), Lookup(type, "Update"), Lookup(type, "LateUpdate") };
			return r;
		}

		// ---- scenes ----

		internal static AsyncOperation RequestLoad(int index)
		{
			AsyncOperation op = new AsyncOperation();
			if (index < 0 || index >= sceneBuilds.Count)
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return op;
			}
			pendingLevel = index;
			pendingOps.Add(op);
			return op;
		}

		// Destroys what DontDestroyOnLoad does not keep, builds the scene (Awake/OnEnable deferred to its end), then
		// sends OnLevelWasLoaded.
		static void LoadPending()
		{
			int level = pendingLevel;
			List<AsyncOperation> ops = pendingOps;
			pendingOps = new List<AsyncOperation>();
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && !g.isPrefab && g.transformValue.parentValue == null && !Kept(g.transformValue))
					DestroyNow(g);
			loadedLevel = level;
			try
			{
				deferDepth++;
				try
				{
					sceneBuilds[level]();
				}
				finally
				{
					deferDepth--;
				}
				Flush();
			}
			finally
			{
				if (pendingLevel == level)
					pendingLevel = -1;
			}
			foreach (AsyncOperation op in ops)
				op.done = true;
			// Unity fixes no order for OnLevelWasLoaded; the newest behaviour is served first, so the kept player ship
			// sets what the older UI Root's windows read in theirs.
			for (int i = behaviours.Count - 1; i >= 0; i--)
			{
				MonoBehaviour b = behaviours[i];
				if (!b.destroyed && b.awoken && b.go.Live)
					Call(b, "OnLevelWasLoaded", level, true, true);
			}
		}

		static bool Kept(Transform t)
		{
			if (t.go.keepOnLoad)
				return true;
			foreach (Transform child in t.children)
				if (Kept(child))
					return true;
			return false;
		}

		// ---- objects and life cycle ----

		internal static void Register(Component c)
		{
			if (c.go.isPrefab)
				return;
			if (c is MonoBehaviour)
				behaviours.Add((MonoBehaviour)c);
			else if (c is Collider)
				colliders.Add((Collider)c);
			else if (c is Camera)
				cameras.Add((Camera)c);
		}

		internal static void AddAsset(ScriptableObject asset)
		{
			assets.Add(asset);
			Call(asset, "Awake", null, false, false);
			Call(asset, "OnEnable", null, false, false);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && go.GetComponent(r.m_Type0) == null)
					AddComponent(go, r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			FillSerialized(c, 0);
			go.Attach(c);
			Register(c);
			Refresh(c);
			return c;
		}

		// As Unity's serialiser leaves a script's public fields: a null string reads "", a null array or List of a
		// serialisable element an empty one, a null [Serializable] class an instance of its own.
		static void FillSerialized(object o, int depth)
		{
			foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(o) != null)
					continue;
				Type t = f.FieldType;
				object v = null;
				if (t == typeof(string))
					v = "";
				else if (t.IsArray && Serializable(t.GetElementType()))
					v = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]))
					v = Activator.CreateInstance(t);
				else if (depth < 4 && PlainSerializable(t))
				{
					v = Activator.CreateInstance(t, true);
					FillSerialized(v, depth + 1);
				}
				if (v != null)
					f.SetValue(o, v);
			}
		}

		static bool PlainSerializable(Type t)
		{
			return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		static bool Serializable(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Namespace == "UnityEngine") || PlainSerializable(t);
		}

		// Brings a component's messages in line with its state: Awake when it first lives on an active scene object,
		// OnEnable/OnDisable when a script's (enabled and active) state changes. While a scene build or a copy runs,
		// Awake/OnEnable wait for its end.
		internal static void Refresh(Component c)
		{
			if (c.destroyed)
				return;
			MonoBehaviour mb = c as MonoBehaviour;
			bool active = c.go.Live;
			if (active && (!c.awoken || (mb != null && mb.enabledValue && !mb.live)))
			{
				if (deferDepth > 0)
				{
					if (!c.queued)
					{
						c.queued = true;
						pending.Add(c);
					}
					return;
				}
				Awake(c);
			}
			if (mb == null || mb.destroyed)
				return;
			active = mb.go.Live;
			bool want = active && mb.enabledValue && mb.awoken;
			if (want && !mb.live)
			{
				mb.live = true;
				Call(mb, "OnEnable", null, false, true);
			}
			else if (!want && mb.live)
			{
				mb.live = false;
				Call(mb, "OnDisable", null, false, true);
			}
			if (!active)
				StopCoroutines(mb, null);
		}

		static void Awake(Component c)
		{
			if (c.awoken || c.destroyed || !c.go.Live)
				return;
			c.awoken = true;
			if (c is MonoBehaviour)
				Call(c, "Awake", null, false, true);
		}

		// Sends the deferred messages: Awake to all, then OnEnable, in the order they were asked for.
		internal static void Flush()
		{
			while (deferDepth == 0 && pending.Count > 0)
			{
				List<Component> batch = pending;
				pending = new List<Component>();
				foreach (Component c in batch)
					c.queued = false;
				foreach (Component c in batch)
					Awake(c);
				foreach (Component c in batch)
					Refresh(c);
			}
		}

		internal static void RefreshTree(GameObject go)
		{
			List<Component> all = new List<Component>();
			foreach (GameObject g in Tree(go))
				all.AddRange(g.components);
			foreach (Component c in all)
				Refresh(c);
		}

		static List<GameObject> Tree(GameObject go)
		{
			List<GameObject> tree = new List<GameObject> { go };
			for (int i = 0; i < tree.Count; i++)
				foreach (Transform child in tree[i].transformValue.children)
					tree.Add(child.go);
			return tree;
		}

		internal static void MakePrefab(GameObject go)
		{
			foreach (GameObject g in Tree(go))
				g.isPrefab = true;
			dirty = true;
			RefreshTree(go);
		}

		internal static void ScheduleDestroy(Object obj, float delay) { doomed.Add(new KeyValuePair<Object, double>(obj, Time.now + delay)); }

		static void DestroyDue()
		{
			for (;;)
			{
				List<Object> due = new List<Object>();
				doomed.RemoveAll(d =>
				{
					if (Time.now + Epsilon < d.Value)
						return false;
					due.Add(d.Key);
					return true;
				});
				if (due.Count == 0)
					return;
				foreach (Object obj in due)
					DestroyNow(obj);
			}
		}

		// OnDisable and OnDestroy (to scripts that had Awake), then the object and its children are gone.
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			dirty = true;
			Component component = obj as Component;
			GameObject go = obj as GameObject;
			// A Transform passed to Destroy is ignored here with no message. Unity refuses it and
			// logs an error telling the caller to destroy the game object instead.
			if (component is Transform)
				return;
			List<Component> all = new List<Component>();
			List<GameObject> tree = go != null ? Tree(go) : new List<GameObject>();
			if (go != null)
			{
				foreach (GameObject g in tree)
					all.AddRange(g.components);
				if (go.transformValue.parentValue != null)
					go.transformValue.parentValue.children.Remove(go.transformValue);
			}
			else if (component != null)
				all.Add(component);
			else
			{
				// An object that is neither a GameObject nor a Component, such as a
				// ScriptableObject asset, is only marked destroyed here. It gets no OnDisable or
				// OnDestroy, whereas Unity sends both to a destroyed ScriptableObject.
				obj.destroyed = true;
				return;
			}
			foreach (Component c in all)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.live)
				{
					mb.live = false;
					Call(mb, "OnDisable", null, false, true);
				}
			}
			foreach (Component c in all)
				if (c is MonoBehaviour && c.awoken)
					Call(c, "OnDestroy", null, false, false);
			foreach (Component c in all)
			{
				c.destroyed = true;
				if (c is MonoBehaviour)
					StopCoroutines((MonoBehaviour)c, null);
			}
			foreach (GameObject g in tree)
				g.destroyed = true;
			if (component != null)
				component.go.components.Remove(component);
		}

		internal static List<Object> FindObjects(Type type, bool first)
		{
			List<Object> found = new List<Object>();
			if (type == typeof(GameObject))
			{
				foreach (GameObject g in objects)
					if (g.Live)
						found.Add(g);
			}
			else if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
			{
				foreach (GameObject g in objects)
				{
					if (!g.Live)
						continue;
					foreach (Component c in g.components)
						if (type.IsInstanceOfType(c))
						{
							found.Add(c);
							if (first)
								return found;
						}
				}
			}
			else
				foreach (ScriptableObject a in assets)
					if (!a.destroyed && type.IsInstanceOfType(a))
						found.Add(a);
			return found;
		}

		// ---- messages ----

		internal sealed class Receiver
		{
			public MethodInfo bare, single;
			public object defaultValue;
		}

		static readonly Receiver none = new Receiver();
		static readonly Dictionary<Type, Dictionary<string, Receiver>> receivers = new Dictionary<Type, Dictionary<string, Receiver>>();
		internal static readonly object NoReceiver = new object();

		// The methods of that name (no parameter or one) that the class declares, or failing that its nearest base class,
		// at any access level.
		static Receiver Lookup(Type type, string name)
		{
			Dictionary<string, Receiver> byName;
			if (!receivers.TryGetValue(type, out byName))
				receivers[type] = byName = new Dictionary<string, Receiver>();
			Receiver r;
			if (byName.TryGetValue(name, out r))
				return r;
			r = none;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
			{
				Receiver found = new Receiver();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0)
						found.bare = m;
					else if (ps.Length == 1)
					{
						found.single = m;
						found.defaultValue = ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null;
					}
				}
				if (found.bare != null || found.single != null)
				{
					r = found;
					break;
				}
			}
			return byName[name] = r;
		}

		internal static bool Declares(Type type, string name) { return Lookup(type, name) != none; }

		// Calls the message on one script; a method without parameters is called when a value is passed, as Unity does.
		// Exceptions are logged, as Unity logs them. An IEnumerator result is started as a coroutine when run is set.
		internal static object Call(Object target, string name, object value, bool hasValue, bool run)
		{
			return Invoke(target, Lookup(target.GetType(), name), value, hasValue, run);
		}

		static object Invoke(Object target, Receiver r, object value, bool hasValue, bool run)
		{
			MethodInfo m = hasValue ? (r.single ?? r.bare) : (r.bare ?? r.single);
			if (m == null)
				return NoReceiver;
			object result;
			try
			{
				result = m.Invoke(target, m == r.bare ? null : new object[] { hasValue ? value : r.defaultValue });
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
				return null;
			}
			catch (ArgumentException e)
			{
				LogException(e);
				return null;
			}
			if (run && result is IEnumerator && target is MonoBehaviour)
				StartCoroutine((MonoBehaviour)target, (IEnumerator)result, null);
			return result;
		}

		static void LogException(Exception e) { Debug.LogError(e.ToString()); }

		// SendMessage/BroadcastMessage: every script (enabled or not) on the active object, or on it and its active children.
		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options, bool broadcast)
		{
			if (!go)
				return;
			bool answered = false;
			foreach (GameObject g in broadcast ? Tree(go) : new List<GameObject> { go })
			{
				if (!g.Live)
					continue;
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && Call(c, name, value, hasValue, true) != NoReceiver)
						answered = true;
			}
			if (!answered && options != SendMessageOptions.DontRequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- coroutines and Invoke ----

		// Runs the first step at once, as Unity does.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = name, done = true };
			// As Unity 4: a behaviour that its game destroyed can start no coroutine (an earlier game's is let be).
			if (owner.destroyed && !owner.stale)
				throw new NullReferenceException("The object of type '" + owner.GetType().Name + "' has been destroyed but you are still trying to access it.");
			if (routine == null || owner.destroyed)
				return co;
			if (!owner.go.Live)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return co;
			}
			co.done = false;
			owner.routines++;
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (co.done)
				return;
			if (!more)
			{
				End(co);
				if (co.waiters != null)
					foreach (Coroutine w in co.waiters)
						if (!w.done && ReferenceEquals(w.child, co))
						{
							w.child = null;
							Step(w);
						}
				return;
			}
			object yielded = co.routine.Current;
			co.yieldFrame = frame;
			co.yieldTick = ++tick;
			co.wait = Coroutine.Wait.Frame;
			if (yielded is WaitForSeconds)
			{
				co.wait = Coroutine.Wait.Seconds;
				co.until = Time.now + ((WaitForSeconds)yielded).seconds;
			}
			else if (yielded is WaitForEndOfFrame)
				co.wait = Coroutine.Wait.EndOfFrame;
			else if (yielded is WaitForFixedUpdate)
				co.wait = Coroutine.Wait.FixedUpdate;
			else if (yielded is AsyncOperation)
			{
				co.wait = Coroutine.Wait.Operation;
				co.operation = (AsyncOperation)yielded;
			}
			else if (yielded is Coroutine || yielded is IEnumerator)
			{
				Coroutine child = yielded as Coroutine ?? StartCoroutine(co.owner, (IEnumerator)yielded, null);
				if (!child.done)
				{
					co.wait = Coroutine.Wait.Routine;
					co.child = child;
					if (child.waiters == null)
						child.waiters = new List<Coroutine>();
					child.waiters.Add(co);
				}
			}
		}

		static void End(Coroutine co)
		{
			if (co.done)
				return;
			co.done = true;
			co.owner.routines--;
		}

		// Resumes the coroutines that wait for this point of the frame (and yielded before it began).
		static void Resume(Coroutine.Wait point)
		{
			long start = ++tick;
			int count = coroutines.Count;
			for (int i = 0; i < count; i++)
			{
				Coroutine co = coroutines[i];
				if (co.done || co.yieldTick > start)
					continue;
				bool ready;
				if (point != Coroutine.Wait.Frame)
					ready = co.wait == point;
				else if (co.wait == Coroutine.Wait.Frame)
					ready = co.yieldFrame < frame;
				else if (co.wait == Coroutine.Wait.Seconds)
					ready = co.yieldFrame < frame && Time.now + Epsilon >= co.until;
				else
					ready = co.wait == Coroutine.Wait.Operation && co.yieldFrame < frame && co.operation.done;
				if (ready)
					Step(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			if (owner.routines == 0)
				return;
			foreach (Coroutine co in coroutines)
				if (!co.done && ReferenceEquals(co.owner, owner) && (name == null || co.methodName == name))
					End(co);
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate)
		{
			invokes.Add(new Invocation { owner = owner, name = name, due = Time.now + delay, rate = rate });
		}

		static void RunInvokes()
		{
			int count = invokes.Count;
			for (int i = 0; i < count; i++)
			{
				Invocation inv = invokes[i];
				if (inv.done)
					continue;
				if (inv.owner.destroyed)
				{
					inv.done = true;
					continue;
				}
				if (Time.now + Epsilon < inv.due)
					continue;
				if (inv.rate < 0f)
					inv.done = true;
				else
					inv.due += inv.rate;
				if (Call(inv.owner, inv.name, null, false, true) == NoReceiver)
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
			}
		}
	}
}
