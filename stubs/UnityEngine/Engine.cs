// Stand-in for the Unity engine (not Unity itself): the scene registry, Instantiate/Destroy, the frame loop and
// coroutines. Engine is the host's side of it: it registers scenes, makes prefabs, steps frames and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> sceneObjects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<string, AsyncOperation>> loadQueue = new List<KeyValuePair<string, AsyncOperation>>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static List<GameObject> building;

		/// <summary>Every Debug line since the last Reset; echoed to the console when echo is on.</summary>
		public static readonly List<string> log = new List<string>();
		public static bool echo;
		public static int errors;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Builds a registered scene now; Awake and OnEnable wait until all of it exists.</summary>
		public static void LoadScene(string name)
		{
			var built = building = new List<GameObject>();
			try
			{
				scenes[name]();
			}
			finally
			{
				building = null;
			}
			foreach (var go in built.Where(g => g.transform.parent == null))
				AwakenTree(go);
		}

		/// <summary>Takes a hierarchy out of the scene: never found, updated or awoken; Instantiate copies it.</summary>
		public static GameObject MakePrefab(GameObject root)
		{
			root.isPrefab = true;
			sceneObjects.Remove(root);
			if (building != null)
				building.Remove(root);
			foreach (Transform child in root.transform)
				MakePrefab(child.gameObject);
			return root;
		}

		/// <summary>The asset is loaded: OnEnable runs now that its fields are set.</summary>
		public static T LoadAsset<T>(T asset) where T : ScriptableObject
		{
			Call(asset, "OnEnable");
			return asset;
		}

		/// <summary>One frame: the level loads asked for last frame, physics, Start, Update, coroutines, LateUpdate, OnGUI, then destroys.</summary>
		public static void Step(float dt)
		{
			var loads = loadQueue.ToArray();
			loadQueue.Clear();
			foreach (var load in loads)
			{
				LoadScene(load.Key);
				load.Value.isDone = true;
			}
			Time.Advance(dt);
			Physics.Simulate();
			var live = sceneObjects.ToArray().Where(go => go.activeInHierarchy)
				.SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.awake).ToArray();
			foreach (var b in live.Where(IsLive).ToArray())
			{
				if (!b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (var b in live)
			{
				if (b.started && IsLive(b))
					Call(b, "Update");
			}
			foreach (var b in live)
			{
				if (!b.destroyed && b.gameObject.activeInHierarchy)
				{
					// A coroutine started in Start or Update this frame is already in this list
					// and, if its first yield was null, takes a second step in the same frame; in
					// Unity a yield of null resumes only on the next frame.
					foreach (var co in b.coroutines.ToArray())
					{
						if (!co.done && !co.Waiting && !co.Step())
							b.coroutines.Remove(co);
					}
				}
			}
			foreach (var b in live)
			{
				if (b.started && IsLive(b))
					Call(b, "LateUpdate");
			}
			GUI.shown.Clear();
			foreach (var b in live)
			{
				if (b.started && IsLive(b))
					Call(b, "OnGUI");
			}
			GUI.pressed.Clear();
			Input.keyDown = KeyCode.None;
			while (destroyQueue.Count > 0)
			{
				var batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (var obj in batch)
					DestroyNow(obj);
			}
			sceneObjects.RemoveAll(go => go.destroyed);
		}

		/// <summary>Drops every scene object, scene and queue and puts time, input and the network back as at start.</summary>
		public static void Reset()
		{
			foreach (var go in sceneObjects)
			{
				go.destroyed = true;
				foreach (var c in go.components)
					c.destroyed = true;
			}
			sceneObjects.Clear();
			scenes.Clear();
			destroyQueue.Clear();
			loadQueue.Clear();
			log.Clear();
			errors = 0;
			Time.timeScale = 1;
			Time.time = 0;
			Input.axis = 0;
			Input.touching = false;
			Input.keyDown = KeyCode.None;
			GUI.pressed.Clear();
			TouchScreenKeyboard.last = null;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Physics.overlaps.Clear();
		}

		public static void Hold(float horizontal) { Input.axis = horizontal; }
		public static void PressKey(KeyCode key) { Input.keyDown = key; }

		public static void Touch(float x, float y)
		{
			Input.touching = true;
			Input.mousePosition = new Vector3(x, y, 0);
		}

		public static void Release() { Input.touching = false; }
		public static void PressGui(string label) { GUI.pressed.Add(label); }
		public static IEnumerable<string> GuiLabels { get { return GUI.shown; } }

		/// <summary>Types into the keyboard opened last, if any.</summary>
		public static bool Type(string text)
		{
			if (TouchScreenKeyboard.last == null)
				return false;
			TouchScreenKeyboard.last.text += text;
			return true;
		}

		public static void SetNetwork(bool on)
		{
			Application.internetReachability = on ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		}

		internal static void Write(string line)
		{
			log.Add(line);
			if (echo)
				Console.WriteLine(line);
		}

		internal static void Register(GameObject go)
		{
			sceneObjects.Add(go);
			if (building != null)
				building.Add(go);
		}

		internal static AsyncOperation QueueLoad(string name)
		{
			if (!scenes.ContainsKey(name))
				throw new ArgumentException("Scene '" + name + "' is not registered");
			var op = new AsyncOperation();
			loadQueue.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		static bool IsLive(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		/// <summary>Awake once, then OnEnable, on an active scene object outside a scene build.</summary>
		internal static void Awaken(Component c)
		{
			var go = c.gameObject;
			if (building != null || c.awake || c.destroyed || go.isPrefab || !go.activeInHierarchy)
				return;
			c.awake = true;
			Call(c, "Awake");
			var b = c as Behaviour;
			if (b != null && b.enabled && !b.destroyed)
				Call(c, "OnEnable");
		}

		static void AwakenTree(GameObject go)
		{
			if (go.destroyed || !go.activeInHierarchy)
				return;
			foreach (var c in go.components.ToArray())
				Awaken(c);
			foreach (Transform child in go.transform)
				AwakenTree(child.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (go.activeInHierarchy != wasActive)
				Propagate(go, !wasActive);
		}

		static void Propagate(GameObject go, bool now)
		{
			foreach (var c in go.components.ToArray())
			{
				var b = c as Behaviour;
				if (now && !c.awake)
					Awaken(c);
				else if (c.awake && b != null && b.enabled)
					Call(c, now ? "OnEnable" : "OnDisable");
				if (!now && c is MonoBehaviour)
					((MonoBehaviour)c).StopAllCoroutines();
			}
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.activeSelf)
					Propagate(child.gameObject, now);
			}
		}

		/// <summary>Calls a message method of any visibility (the most derived one); errors are logged, as Unity does.</summary>
		internal static void Call(Object target, string name, object arg = null)
		{
			if (target.destroyed)
				return;
			var key = new KeyValuePair<Type, string>(target.GetType(), name);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (var t = target.GetType(); t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null)
				return;
			try
			{
				m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		internal static void Destroy(Object obj)
		{
			if (obj != null && !destroyQueue.Contains(obj))
				destroyQueue.Add(obj);
		}

		/// <summary>
		/// A Transform given on its own matches no branch below and stays as it is, where Unity
		/// logs an error for destroying a Transform.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			var go = obj as GameObject;
			var c = obj as Component;
			if (go != null)
			{
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				DestroyTree(go);
			}
			else if (c != null && !(c is Transform))
			{
				c.gameObject.components.Remove(c);
				DestroyComponent(c);
			}
			else if (c == null)
			{
				obj.destroyed = true;
			}
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform)
				DestroyTree(child.gameObject);
			foreach (var c in go.components.ToArray())
				DestroyComponent(c);
			go.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			// Only OnDestroy runs here, where Unity calls OnDisable first on an enabled behaviour
			// of an active object being destroyed.
			if (c.awake)
				Call(c, "OnDestroy");
			if (c is MonoBehaviour)
				((MonoBehaviour)c).StopAllCoroutines();
			c.destroyed = true;
		}

		/// <summary>
		/// Copies as Unity's serialization does: new objects, serialized fields copied, arrays, lists and
		/// [Serializable] classes copied element by element, references into the copied hierarchy pointed at
		/// the copies. The copy's root is named "(Clone)" and awoken when active.
		/// </summary>
		internal static Object Instantiate(Object original)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (original is ScriptableObject)
			{
				var asset = (ScriptableObject)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, asset, map);
				asset.name = original.name + "(Clone)";
				// Only OnEnable runs on the copy, where Unity also calls Awake, before OnEnable,
				// on a newly instantiated ScriptableObject.
				Call(asset, "OnEnable");
				return asset;
			}
			var source = original as GameObject ?? ((Component)original).gameObject;
			var root = CloneTree(source, null, map);
			foreach (var pair in map.ToArray())
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			}
			root.name = source.name + "(Clone)";
			root.transform.localPosition = source.transform.position;
			root.transform.localRotation = source.transform.rotation;
			AwakenTree(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { layer = src.layer, tag = src.tag, active = src.activeSelf };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (parent != null)
			{
				go.transform.parentTransform = parent;
				parent.children.Add(go.transform);
			}
			foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				if (c is Behaviour)
					((Behaviour)copy).isEnabled = ((Behaviour)c).isEnabled;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform)
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (var t = src.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType) && Serialized(f.FieldType))
						f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static bool Serialized(Type t)
		{
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray
				|| (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			// A null field of a [Serializable] class type stays null in the copy, where Unity's
			// serializer keeps no null for such a field and gives the copy a new default instance.
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			object mapped;
			if (v is Object)
				return map.TryGetValue(v, out mapped) ? mapped : v;
			var array = v as Array;
			if (array != null)
			{
				var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			var list = v as IList;
			if (list != null)
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (var item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			var obj = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, obj, map);
			return obj;
		}
	}

	public class YieldInstruction
	{
		internal virtual bool keepWaiting { get { return false; } }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		internal override bool keepWaiting { get { return !isDone; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly IEnumerator routine;
		internal bool done;
		object current;
		float resumeAt;

		internal Coroutine(IEnumerator routine) { this.routine = routine; }

		internal override bool keepWaiting { get { return !done; } }

		/// <summary>WaitForSeconds waits in scaled time, so a paused game (timeScale 0) waits too.</summary>
		internal bool Waiting
		{
			get
			{
				if (current is WaitForSeconds)
					return Time.time < resumeAt;
				var y = current as YieldInstruction;
				return y != null && y.keepWaiting;
			}
		}

		/// <summary>Runs to the next yield; false once the routine has ended.</summary>
		internal bool Step()
		{
			try
			{
				if (!routine.MoveNext())
				{
					done = true;
					return false;
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				done = true;
				return false;
			}
			current = routine.Current;
			var wait = current as WaitForSeconds;
			if (wait != null)
				resumeAt = Time.time + wait.seconds;
			return true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
