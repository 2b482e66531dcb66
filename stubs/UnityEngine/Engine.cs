// Part of the plain stand-in for the game engine (not the engine itself): see README.md.
// Objects, components, game objects and scripts (MonoBehaviour), with messages, coroutines,
// Invoke, Destroy, Instantiate and the frame loop that the host drives (see Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Marks engine fields that Instantiate does not copy (run-time state of the original).
	[AttributeUsage(AttributeTargets.Field)]
	internal sealed class NotCopiedAttribute : Attribute
	{
	}

	public class Object
	{
		[NotCopied] internal bool destroyed;
		internal string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// False once destroyed, as the engine's objects are.
		public static implicit operator bool(Object exists)
		{
			return !(exists is null) && !exists.destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = x is null, yNull = y is null;
			if (xNull && yNull)
				return true;
			if (yNull)
				return x.destroyed;
			if (xNull)
				return y.destroyed;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			if (other is null)
				return destroyed;
			Object o = other as Object;
			return !(o is null) && this == o;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			World.Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			World.Destroy(obj, t);
		}

		public static Object Instantiate(Object original)
		{
			return World.Instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return World.Instantiate(original, true, position, rotation);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go is null && target is Component)
				go = ((Component)target).go;
			if (go is null)
				return;
			while (!(go.tr.p is null))
				go = go.tr.p.go;
			go.keep = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return World.FindObjectsOfType(type);
		}
	}

	public class Component : Object
	{
		[NotCopied] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go is null ? null : go.tr; } }

		public override string name
		{
			get { return go is null ? objectName : go.name; }
			set { if (go is null) objectName = value; else go.name = value; }
		}

		public string tag { get { return go.tag; } }
		// Obsolete engine shortcut for gameObject.active.
		public bool active { get { return go.active; } set { go.active = value; } }

		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public GUIText guiText { get { return go.guiText; } }
		public GUITexture guiTexture { get { return go.guiTexture; } }
		public Renderer renderer { get { return go.renderer; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
		public Collider collider { get { return go.collider; } }
		public Camera camera { get { return go.camera; } }

		public bool CompareTag(string tag) { return go.tag == tag; }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { World.Send(go, 1, methodName, false, null, options); }
		public void SendMessageUpwards(string methodName) { go.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { go.SendMessageUpwards(methodName, value); }

		// Called on a fresh copy made by Instantiate after its fields were copied.
		internal virtual void CopiedFrom(Component original)
		{
		}
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		[NotCopied] internal bool woke;

		// For engine behaviours when their object wakes (play on awake and the like).
		internal virtual void OnWake()
		{
		}

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb is null)
					return;
				// Unlike Unity, which sends OnDisable when a script is disabled, this stub only
				// clears the flag so that the next enable sends OnEnable again. No OnDisable is
				// ever called here.
				if (!value)
					mb.enableSent = false;
				else if (World.building == 0 && !(go is null) && go.inScene && go.isActive)
					World.Wake(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NotCopied] internal bool awoken;
		[NotCopied] internal bool started;
		[NotCopied] internal bool enableSent;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return World.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return World.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return World.StartCoroutineByName(this, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in World.coroutines)
				if (ReferenceEquals(c.owner, this) && c.methodName == methodName)
					c.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in World.coroutines)
				if (ReferenceEquals(c.owner, this))
					c.done = true;
		}

		public void Invoke(string methodName, float time)
		{
			World.AddInvoke(this, methodName, time, 0f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			World.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			World.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
		}

		public void CancelInvoke(string methodName)
		{
			World.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.name == methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool isActive = true;
		internal bool inScene;
		internal bool keep;
		string objectTag = "Untagged";

		public GameObject(string name) : this(name, true)
		{
		}

		// inScene false: a prefab (Host.Prefab, or a copy being built by Instantiate).
		internal GameObject(string name, bool inScene)
		{
			objectName = name;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			if (inScene)
				World.AddToScene(this);
		}

		public Transform transform { get { return tr; } }
		public string tag { get { return objectTag; } set { objectTag = value; } }
		public int layer { get; set; }

		// Each object's own flag, as in this engine version: children keep theirs.
		public bool active
		{
			get { return isActive; }
			set
			{
				if (isActive == value)
					return;
				isActive = value;
				if (value)
				{
					if (inScene && World.building == 0)
						World.WakeObject(this);
				}
				else
				{
					// Deactivating sends no OnDisable to the object's scripts, unlike Unity. Only
					// the flags are cleared, so that reactivating sends OnEnable again and engine
					// behaviours wake again.
					foreach (Component c in components)
					{
						if (c is Behaviour)
							((Behaviour)c).woke = false;
						if (c is MonoBehaviour)
							((MonoBehaviour)c).enableSent = false;
					}
					// As in the engine, deactivating an object stops its coroutines.
					foreach (Coroutine co in World.coroutines)
						if (ReferenceEquals(co.owner.go, this))
							co.done = true;
				}
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in tr.children.ToArray())
				child.go.SetActiveRecursively(state);
		}

		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public GUIText guiText { get { return (GUIText)GetComponent(typeof(GUIText)); } }
		public GUITexture guiTexture { get { return (GUITexture)GetComponent(typeof(GUITexture)); } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public ParticleEmitter particleEmitter { get { return (ParticleEmitter)GetComponent(typeof(ParticleEmitter)); } }
		public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
		public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
				return tr;
			if (componentType is null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				World.Error("AddComponent asking for invalid type " + componentType);
				return null;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (!(mb is null) && inScene && isActive && World.building == 0)
				World.Wake(mb);
			return c;
		}

		public Component AddComponent(string className)
		{
			Type t = World.FindComponentType(className);
			if (t is null)
			{
				World.Error("AddComponent asking for invalid class name '" + className + "'");
				return null;
			}
			return AddComponent(t);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		// By class name; a base class's name matches too.
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				for (Type t = c.GetType(); !(t is null); t = t.BaseType)
					if (t.Name == type)
						return c;
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					found.Add(c);
			return World.TypedArray(type, found);
		}

		// This object and its descendants that are active.
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			Collect(this, type, found);
			return World.TypedArray(type, found);
		}

		static void Collect(GameObject go, Type type, List<Component> found)
		{
			if (go.isActive)
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			foreach (Transform child in go.tr.children)
				Collect(child.go, type, found);
		}

		public void SendMessage(string methodName) { World.Send(this, 0, methodName, false, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { World.Send(this, 0, methodName, true, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { World.Send(this, 0, methodName, false, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { World.Send(this, 0, methodName, true, value, options); }
		public void BroadcastMessage(string methodName) { World.Send(this, 1, methodName, false, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName) { World.Send(this, 2, methodName, false, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { World.Send(this, 2, methodName, true, value, SendMessageOptions.RequireReceiver); }

		// An active object by name, or by a path "a/b" through the transform tree.
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			string last = parts[parts.Length - 1];
			foreach (GameObject go in World.objects)
			{
				if (!go.isActive || go.objectName != last)
					continue;
				Transform t = go.tr;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.p;
					ok = !(t is null) && t.go.objectName == parts[i];
				}
				if (ok)
					return go;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in World.objects)
				if (go.isActive && go.objectTag == tag)
					return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array here, unlike Unity, which throws.
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in World.objects)
				if (go.isActive && go.objectTag == tag)
					found.Add(go);
			return found.ToArray();
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int yieldFrame;
		internal double resumeAt;
		internal Coroutine sub;
		internal WWW www;
		internal AsyncOperation op;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();

		internal Coroutine()
		{
		}
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		internal bool done;

		internal AsyncOperation()
		{
		}
	}

	public class TrackedReference
	{
	}

	internal sealed class Invocation
	{
		internal MonoBehaviour owner;
		internal string name;
		internal double at;
		internal float repeat;
		internal int frame;
	}

	// The engine's state and its frame loop; the host drives it through Host.
	internal static class World
	{
		internal static readonly Assembly engineAssembly = typeof(World).Assembly;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();
		internal static int building;

		internal static float frameLength = 1f / 30f;
		internal static double time;
		internal static double realtime;
		internal static float deltaTime;
		internal static float timeScale = 1f;
		internal static int frameCount;

		internal static string loadedLevelName = "";
		internal static int loadedLevel;
		internal static bool levelPending;
		internal static string pendingLevelName;
		internal static int pendingLevelIndex;
		internal static AsyncOperation pendingOp;

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();

		// ---- logging ----

		internal static void Write(string line)
		{
			Console.WriteLine(line);
			Host.log.Add(line);
		}

		internal static void Error(string text)
		{
			Write("Error: " + text);
			Host.errors.Add(text);
		}

		internal static void LogException(Exception e)
		{
			while (e is TargetInvocationException && !(e.InnerException is null))
				e = e.InnerException;
			Error(e.ToString());
		}

		// ---- scene membership and waking ----

		internal static void AddToScene(GameObject go)
		{
			go.inScene = true;
			objects.Add(go);
		}

		// After a parent change: a subtree follows its new root in or out of the scene.
		internal static void ParentChanged(GameObject go)
		{
			if (go.tr.p is null)
				return;
			SetInScene(go, go.tr.p.go.inScene);
		}

		static void SetInScene(GameObject go, bool inScene)
		{
			if (go.inScene != inScene)
			{
				go.inScene = inScene;
				if (inScene)
					objects.Add(go);
				else
					objects.Remove(go);
			}
			foreach (Transform child in go.tr.children)
				SetInScene(child.go, inScene);
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed)
				return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", false, null);
			}
			if (mb.isEnabled && !mb.enableSent && !mb.destroyed && mb.go.isActive)
			{
				mb.enableSent = true;
				Call(mb, "OnEnable", false, null);
			}
		}

		internal static void WakeObject(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!go.isActive)
					break;
				if (c is MonoBehaviour)
					Wake((MonoBehaviour)c);
				else if (c is Behaviour && !((Behaviour)c).woke && !c.destroyed)
				{
					((Behaviour)c).woke = true;
					((Behaviour)c).OnWake();
				}
			}
		}

		// Awake/OnEnable for every active scene object that has not had them (end of a builder).
		internal static void FlushWake()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.isActive && go.inScene && !go.destroyed)
					WakeObject(go);
		}

		internal static void RunBuilder(Action builder)
		{
			building++;
			try
			{
				builder();
			}
			finally
			{
				building--;
			}
			if (building == 0)
				FlushWake();
		}

		// ---- messages ----

		// Methods of that name with no or one parameter, declared in the script's classes, most derived first.
		internal static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(type, out byName))
				methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; !(t is null) && t.Assembly != engineAssembly; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsAbstract && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
						list.Add(m);
			found = list.ToArray();
			byName[name] = found;
			return found;
		}

		static bool Fits(Type p, object arg, out object value)
		{
			value = arg;
			if (arg is null)
				return !p.IsValueType;
			if (p.IsInstanceOfType(arg))
				return true;
			if (p.IsPrimitive && arg.GetType().IsPrimitive)
			{
				try
				{
					value = Convert.ChangeType(arg, p);
					return true;
				}
				catch (Exception)
				{
				}
			}
			return false;
		}

		// Calls the script's method of that name if it has one; an IEnumerator result runs as a coroutine.
		internal static bool Call(MonoBehaviour mb, string name, bool hasArg, object arg)
		{
			MethodInfo[] ms = Methods(mb.GetType(), name);
			if (ms.Length == 0)
				return false;
			MethodInfo pick = null;
			object[] args = null;
			if (hasArg)
			{
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					object v;
					if (ps.Length == 1 && Fits(ps[0].ParameterType, arg, out v))
					{
						pick = m;
						args = new object[] { v };
						break;
					}
				}
			}
			if (pick is null)
			{
				foreach (MethodInfo m in ms)
				{
					if (m.GetParameters().Length == 0)
					{
						pick = m;
						break;
					}
				}
			}
			if (pick is null)
			{
				if (hasArg)
				{
					Error("Failed to call function " + name + " of class " + mb.GetType().Name + ": the argument " + arg + " does not fit");
					return true;
				}
				pick = ms[0];
				Type p = pick.GetParameters()[0].ParameterType;
				args = new object[] { p.IsValueType ? Activator.CreateInstance(p) : null };
			}
			try
			{
				object result = pick.Invoke(mb, args);
				IEnumerator routine = result as IEnumerator;
				if (!(routine is null))
					StartCoroutine(mb, routine, null);
			}
			catch (Exception e)
			{
				LogException(e);
			}
			return true;
		}

		// mode 0: the object; 1: it and its descendants; 2: it and its ancestors.
		internal static void Send(GameObject go, int mode, string name, bool hasArg, object arg, SendMessageOptions options)
		{
			List<GameObject> targets = new List<GameObject>();
			if (mode == 1)
				Descendants(go, targets);
			else
				for (Transform t = go.tr; !(t is null); t = mode == 2 ? t.p : null)
					targets.Add(t.go);
			bool found = false, anyActive = false;
			foreach (GameObject target in targets)
			{
				if (!target.isActive || !target.inScene || target.destroyed)
					continue;
				anyActive = true;
				foreach (Component c in target.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed)
						found |= Call((MonoBehaviour)c, name, hasArg, arg);
			}
			if (!found && anyActive && options == SendMessageOptions.RequireReceiver)
				Error("SendMessage " + name + " has no receiver! (sent to " + go.name + ")");
		}

		static void Descendants(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.tr.children.ToArray())
				Descendants(child.go, into);
		}

		// A message to every script of every active object (e.g. OnLevelWasLoaded).
		static void SendToAll(string name, bool hasArg, object arg)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.isActive || go.destroyed)
					continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && go.isActive)
						Call((MonoBehaviour)c, name, hasArg, arg);
			}
		}

		// A frame message (Update, LateUpdate, ...) to every started, enabled script of an active object.
		static void FrameMessage(string name)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.isActive || go.destroyed)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb is null || mb.destroyed || !mb.isEnabled || !mb.started || !go.isActive)
						continue;
					if (Methods(mb.GetType(), name).Length > 0)
						Call(mb, name, false, null);
				}
			}
		}

		internal static Type FindComponentType(string name)
		{
			Type t;
			if (componentTypes.TryGetValue(name, out t))
				return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic)
					continue;
				Type[] types;
				try
				{
					types = a.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type candidate in types)
					if (!(candidate is null) && candidate.Name == name && typeof(Component).IsAssignableFrom(candidate) && !candidate.IsAbstract)
						t = candidate;
				if (!(t is null))
					break;
			}
			if (!(t is null))
				componentTypes[name] = t;
			return t;
		}

		internal static Component[] TypedArray(Type type, List<Component> items)
		{
			Component[] array = (Component[])Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++)
				array[i] = items[i];
			return array;
		}

		internal static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in objects)
			{
				if (!go.isActive)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			Object[] array = (Object[])Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				array[i] = found[i];
			return array;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine is null)
				return null;
			if (mb.go is null || !mb.go.inScene || !mb.go.isActive || mb.destroyed)
			{
				Error("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = mb;
			c.routine = routine;
			c.methodName = methodName;
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static Coroutine StartCoroutineByName(MonoBehaviour mb, string methodName)
		{
			foreach (MethodInfo m in Methods(mb.GetType(), methodName))
			{
				if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType) || m.GetParameters().Length != 0)
					continue;
				IEnumerator routine;
				try
				{
					routine = (IEnumerator)m.Invoke(mb, null);
				}
				catch (Exception e)
				{
					LogException(e);
					return null;
				}
				return StartCoroutine(mb, routine, methodName);
			}
			Error("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		// Runs the coroutine to its next yield and records what it waits for.
		static void Advance(Coroutine c)
		{
			while (true)
			{
				if (c.done)
					return;
				bool more;
				try
				{
					more = c.routine.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					more = false;
				}
				if (c.done)
					return;
				if (!more)
				{
					Finish(c);
					return;
				}
				object y = c.routine.Current;
				c.yieldFrame = frameCount;
				c.resumeAt = double.NegativeInfinity;
				c.sub = null;
				c.www = null;
				c.op = null;
				if (y is WaitForSeconds)
					c.resumeAt = time + ((WaitForSeconds)y).seconds;
				else if (y is Coroutine)
				{
					Coroutine sub = (Coroutine)y;
					if (sub.done)
						continue;
					c.sub = sub;
					sub.waiters.Add(c);
				}
				else if (y is WWW)
					c.www = (WWW)y;
				else if (y is AsyncOperation)
					c.op = (AsyncOperation)y;
				return;
			}
		}

		// A finished coroutine resumes the coroutines that waited for it at once.
		static void Finish(Coroutine c)
		{
			c.done = true;
			foreach (Coroutine w in c.waiters.ToArray())
				if (!w.done && ReferenceEquals(w.sub, c) && Alive(w.owner) && w.owner.go.isActive)
					Advance(w);
		}

		static bool Alive(MonoBehaviour mb)
		{
			return !mb.destroyed && !(mb.go is null) && !mb.go.destroyed;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done)
					continue;
				if (!Alive(c.owner))
				{
					c.done = true;
					continue;
				}
				if (!(c.sub is null))
				{
					if (c.sub.done)
						Advance(c);
					continue;
				}
				if (frameCount <= c.yieldFrame)
					continue;
				if (!(c.www is null))
				{
					c.www.WaitDone();
					Advance(c);
					continue;
				}
				if (!(c.op is null))
				{
					if (c.op.done)
						Advance(c);
					continue;
				}
				if (time + 1e-6 < c.resumeAt)
					continue;
				Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float repeat)
		{
			Invocation i = new Invocation();
			i.owner = mb;
			i.name = name;
			i.at = time + delay;
			i.repeat = repeat;
			i.frame = frameCount;
			invokes.Add(i);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!Alive(i.owner))
				{
					invokes.Remove(i);
					continue;
				}
				if (!i.owner.go.isActive || frameCount <= i.frame || time + 1e-6 < i.at)
					continue;
				if (i.repeat > 0f)
				{
					i.at += i.repeat;
					i.frame = frameCount;
				}
				else
					invokes.Remove(i);
				if (Methods(i.owner.GetType(), i.name).Length == 0)
					Error("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
				else
					Call(i.owner, i.name, false, null);
			}
		}

		// ---- Destroy ----

		internal static void Destroy(Object obj, float delay)
		{
			if (obj is null || obj.destroyed)
				return;
			destroys.Add(new KeyValuePair<Object, double>(obj, time + Math.Max(0f, delay)));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, double> d in destroys.ToArray())
			{
				if (time + 1e-6 < d.Value)
					continue;
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed)
				return;
			if (obj is GameObject)
				DestroyObject((GameObject)obj);
			else if (obj is Transform)
				Error("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (obj is Component)
			{
				Component c = (Component)obj;
				c.destroyed = true;
				if (!(c.go is null))
					c.go.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static void DestroyObject(GameObject go)
		{
			foreach (Transform child in go.tr.children.ToArray())
				DestroyObject(child.go);
			// No OnDisable or OnDestroy is sent to the scripts of a destroyed object, unlike
			// Unity. They are only marked, and their coroutines and invokes end when the frame
			// loop next finds them dead.
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			if (!(go.tr.p is null))
				go.tr.p.children.Remove(go.tr);
			if (go.inScene)
				objects.Remove(go);
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original is null)
				throw new ArgumentException("The thing you want to instantiate is null.");
			// The scripts instantiate only game objects (prefabs).
			GameObject srcRoot = (GameObject)original;
			// A component passed as the original fails the cast above with an
			// InvalidCastException. Unity would instead copy that component's object and return
			// the copy's component.
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			List<GameObject> made = new List<GameObject>();
			GameObject root = CopyTree(srcRoot, null, map, pairs, made);
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				CopyFields(pair.Key, pair.Value, map);
				pair.Value.CopiedFrom(pair.Key);
			}
			Transform rt = root.tr;
			rt.lp = place ? position : srcRoot.tr.position;
			rt.lr = place ? rotation : srcRoot.tr.rotation;
			root.objectName = srcRoot.objectName + "(Clone)";
			foreach (GameObject go in made)
				AddToScene(go);
			if (building == 0)
				foreach (GameObject go in made)
					if (go.isActive && !go.destroyed)
						WakeObject(go);
			return root;
		}

		static GameObject CopyTree(GameObject src, GameObject parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs, List<GameObject> made)
		{
			GameObject go = new GameObject(src.objectName, false);
			go.tag = src.tag;
			go.layer = src.layer;
			go.isActive = src.isActive;
			map[src] = go;
			map[src.tr] = go.tr;
			go.tr.lp = src.tr.lp;
			go.tr.lr = src.tr.lr;
			go.tr.ls = src.tr.ls;
			if (!(parent is null))
			{
				go.tr.p = parent.tr;
				parent.tr.children.Add(go.tr);
			}
			made.Add(go);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = go;
				go.components.Add(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.tr.children)
				CopyTree(child.go, go, map, pairs, made);
			return go;
		}

		// The engine copies a script's serialized (public) fields; engine components copy their settings.
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); !(t is null) && t != typeof(Object); t = t.BaseType)
			{
				bool engine = t.Assembly == engineAssembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NotCopiedAttribute), false))
						continue;
					// A script's fields are copied only when public and not NonSerialized. Unity
					// also copies private fields marked SerializeField, and leaves out public
					// fields whose types it cannot serialize, such as a Dictionary, which this
					// stub copies.
					if (!engine && (!f.IsPublic || f.IsDefined(typeof(NonSerializedAttribute), false)))
						continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value is null)
				return null;
			object mapped;
			if (value is Object)
				return map.TryGetValue(value, out mapped) ? mapped : value;
			Array array = value as Array;
			if (!(array is null) && array.Rank == 1)
			{
				Array copy = (Array)array.Clone();
				if (!array.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			// Any other reference, such as a List or an instance of a serializable class, ends up
			// shared by the original and the copy here, while Unity gives the copy its own.
			return value;
		}

		// ---- levels ----

		internal static int SceneIndex(string name)
		{
			for (int i = 0; i < scenes.Count; i++)
				if (scenes[i].Key == name)
					return i;
			return -1;
		}

		internal static void RequestLevel(string name, int index, AsyncOperation op)
		{
			levelPending = true;
			pendingLevelName = name;
			pendingLevelIndex = index;
			pendingOp = op;
		}

		// Destroys every object not kept by DontDestroyOnLoad, builds the scene, sends OnLevelWasLoaded.
		// Host.LevelsLoaded records the loads that the game asked for.
		internal static void LoadLevelNow(string name, int index, bool askedByGame)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.tr.p is null && !go.keep)
					DestroyObject(go);
			loadedLevelName = name;
			loadedLevel = index;
			if (askedByGame)
				Host.levelsLoaded.Add(name);
			Action builder = index >= 0 && index < scenes.Count ? scenes[index].Value : null;
			if (!(builder is null))
				RunBuilder(builder);
			else
				FlushWake();
			SendToAll("OnLevelWasLoaded", true, index);
		}

		// ---- the frame ----

		internal static void Step()
		{
			frameCount++;
			deltaTime = frameLength * timeScale;
			time += deltaTime;
			realtime += frameLength;
			Input.BeginFrame();
			GUI.BeginFrame();

			for (int pass = 0; pass < 10; pass++)
				if (!RunStarts())
					break;
			// FixedUpdate runs exactly once in every frame here, even with timeScale at 0. Unity
			// runs it as many times as its fixed timestep fits into the scaled time, so zero or
			// several times in a frame.
			FrameMessage("FixedUpdate");
			Physics.CheckTriggers();
			FrameMessage("Update");
			RunInvokes();
			RunCoroutines();
			AdvanceAnimationAndAudio();
			FrameMessage("LateUpdate");
			GUI.inOnGUI = true;
			try
			{
				FrameMessage("OnGUI");
			}
			finally
			{
				GUI.inOnGUI = false;
			}
			RunDestroys();
			if (levelPending)
			{
				levelPending = false;
				AsyncOperation op = pendingOp;
				pendingOp = null;
				LoadLevelNow(pendingLevelName, pendingLevelIndex, true);
				if (!(op is null))
					op.done = true;
			}
		}

		static bool RunStarts()
		{
			bool any = false;
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.isActive || go.destroyed)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb is null || mb.destroyed || !mb.awoken || mb.started || !mb.isEnabled || !go.isActive)
						continue;
					mb.started = true;
					any = true;
					Call(mb, "Start", false, null);
				}
			}
			return any;
		}

		static void AdvanceAnimationAndAudio()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.isActive || go.destroyed)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c.destroyed)
						continue;
					if (c is Animation && ((Animation)c).isEnabled)
						((Animation)c).Advance(deltaTime);
					else if (c is AudioSource)
						((AudioSource)c).Advance(frameLength);
				}
			}
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				DestroyObject(go);
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			scenes.Clear();
			resources.Clear();
			placeholders.Clear();
			building = 0;
			frameLength = 1f / 30f;
			time = 0;
			realtime = 0;
			deltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
			loadedLevelName = "";
			loadedLevel = 0;
			levelPending = false;
			pendingOp = null;
			Physics.overlaps.Clear();
		}
	}
}
