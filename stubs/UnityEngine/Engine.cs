// Stand-in for Unity's engine (not rebuilt here): the frame loop that Unity runs, as a driver the
// example player and the tests call (the game never does), with Time, Input and Screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Holds the scene's objects and runs one frame per Tick: wake what Loading left asleep, Start,
	/// Update, coroutines, trigger contacts, LateUpdate, then the deferred Destroy.
	/// </summary>
	public static class Engine
	{
		/// <summary>Where Debug.Log, OpenURL and errors in scripts write their lines.</summary>
		public static TextWriter Log = Console.Out;
		public static bool QuitRequested;

		static bool loading, sleepers;
		/// <summary>While true nothing gets messages; the next Tick wakes every active object in creation order.</summary>
		public static bool Loading
		{
			get => loading;
			set { loading = value; sleepers |= value; }
		}

		internal static int frame;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Func<string, string>> hosts = new Dictionary<string, Func<string, string>>();
		static readonly List<Object> doomed = new List<Object>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Live scene objects (no prefabs, nothing destroyed), in creation order.</summary>
		public static IEnumerable<GameObject> Objects => objects.ToArray();

		/// <summary>Forgets the scene, prefabs, coroutines, time, input and hosts; re-reads PlayerPrefs.</summary>
		public static void Reset()
		{
			objects.Clear();
			coroutines.Clear();
			hosts.Clear();
			doomed.Clear();
			touching.Clear();
			frame = 0;
			Time.now = Time.real = 0;
			Time.deltaTime = Time.unscaledDeltaTime = 0;
			Time.timeScale = 1;
			Input.held = Input.pressed = Input.down = Input.back = Input.escape = false;
			Input.mousePosition = Vector3.zero;
			QuitRequested = loading = sleepers = false;
			PlayerPrefs.Load();
		}

		/// <summary>One frame of dt seconds of real time.</summary>
		public static void Tick(float dt)
		{
			frame++;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.real += dt;
			Input.down = Input.pressed;
			Input.escape = Input.back;
			Input.pressed = Input.back = false;
			if (!loading)
			{
				if (sleepers)
				{
					sleepers = false;
					foreach (var go in objects.ToArray())
						Wake(go, false);
				}
				var all = Behaviours();
				List<MonoBehaviour> fresh;
				while ((fresh = all.Where(b => !b.started && b.awoken && b.enabled && b.go.activeInHierarchy).ToList()).Count > 0)
				{
					foreach (var b in fresh)
						if (!b.started && b.enabled && b.go.activeInHierarchy)
						{
							b.started = true;
							if (Send(b, "Start") is IEnumerator routine)
								b.StartCoroutine(routine);
						}
					all = Behaviours();
				}
				foreach (var b in all)
					if (Runs(b))
						Send(b, "Update");
				foreach (var c in coroutines.ToArray())
					if (!c.done)
						c.Step();
				coroutines.RemoveAll(c => c.done);
				Triggers();
				foreach (var b in all)
					if (Runs(b))
						Send(b, "LateUpdate");
			}
			DestroyDoomed();
			Input.down = Input.escape = false;
		}

		/// <summary>Makes go and its hierarchy an asset: out of the scene, no messages; Instantiate gives live copies.</summary>
		public static void MakePrefab(GameObject go)
		{
			foreach (var t in go.GetComponentsInChildren<Transform>(true))
			{
				t.go.asset = true;
				objects.Remove(t.go);
			}
			if (!(go.transform._parent is null))
				go.transform.SetParent(null, false);
		}

		/// <summary>Input.mousePosition and mouse button 0; a press counts as "down" during the next frame only.</summary>
		public static void SetPointer(Vector2 screenPoint, bool down)
		{
			Input.mousePosition = screenPoint;
			if (down && !Input.held)
				Input.pressed = true;
			Input.held = down;
		}

		/// <summary>The device back key: Input.GetKeyDown(KeyCode.Escape) during the next frame.</summary>
		public static void PressBack() => Input.back = true;

		/// <summary>A WWW to http(s)://host/path gets answer(path) as its text.</summary>
		public static void RegisterHost(string host, Func<string, string> answer) => hosts[host] = answer;

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in objects)
				foreach (var c in go.components)
					if (c is MonoBehaviour b)
						list.Add(b);
			return list;
		}

		static bool Runs(MonoBehaviour b) => b.started && b.enabled && b.go.activeInHierarchy;

		/// <summary>Calls the named message (any visibility; the one argument if given) if the script has it; errors are logged.</summary>
		internal static object Send(MonoBehaviour b, string name, object arg = null)
		{
			var type = b.GetType();
			if (!messages.TryGetValue((type, name), out var m))
			{
				for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (arg == null ? 0 : 1));
				messages[(type, name)] = m;
			}
			if (m == null)
				return null;
			try
			{
				return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
			}
			catch (Exception e)
			{
				Log.WriteLine(e);
				return null;
			}
		}

		/// <summary>Awake (once) and OnEnable for a script on an active scene object.</summary>
		internal static void WakeOne(MonoBehaviour b)
		{
			if (loading || !b.go.activeInHierarchy)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled && !b.onEnabled && b.go.activeInHierarchy)
			{
				b.onEnabled = true;
				Send(b, "OnEnable");
			}
		}

		internal static void Disable(MonoBehaviour b)
		{
			if (!b.onEnabled)
				return;
			b.onEnabled = false;
			Send(b, "OnDisable");
		}

		static void Wake(GameObject go, bool deep)
		{
			foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
				WakeOne(b);
			if (deep && go.activeInHierarchy)
				foreach (var t in go.transform.children.ToArray())
					if (t.go.active)
						Wake(t.go, true);
		}

		static void Sleep(GameObject go)
		{
			foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
			{
				Disable(b);
				b.StopAllCoroutines();
			}
			foreach (var t in go.transform.children.ToArray())
				if (t.go.active)
					Sleep(t.go);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (active)
				Wake(go, true);
			else
				Sleep(go);
		}

		internal static void Destroy(Object obj)
		{
			if (!(obj is null))
				doomed.Add(obj);
		}

		static void DestroyDoomed()
		{
			for (int i = 0; i < doomed.Count; i++)
			{
				var obj = doomed[i];
				if (obj.destroyed || obj is Transform)
					continue;
				if (obj is GameObject go)
				{
					if (go.activeInHierarchy)
						Sleep(go);
					Kill(go);
					go.transform._parent?.children.Remove(go.transform);
				}
				else if (obj is Component c)
				{
					if (c is MonoBehaviour b)
					{
						Disable(b);
						b.StopAllCoroutines();
						if (b.awoken)
							Send(b, "OnDestroy");
					}
					c.go.components.Remove(c);
				}
				obj.destroyed = true;
			}
			doomed.Clear();
			objects.RemoveAll(g => g.destroyed);
		}

		static void Kill(GameObject go)
		{
			foreach (var c in go.components.ToArray())
			{
				if (c is MonoBehaviour b && b.awoken)
					Send(b, "OnDestroy");
				c.destroyed = true;
			}
			foreach (var t in go.transform.children.ToArray())
				Kill(t.go);
			go.destroyed = true;
		}

		/// <summary>
		/// Copies the original's hierarchy with new component instances (field initializers run), then
		/// their fields: for the game's scripts the public ones, for the stand-ins all. References into
		/// the copied hierarchy point into the copy, also inside lists, arrays and [Serializable] classes.
		/// </summary>
		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var root = CopyTree(original as GameObject ?? ((Component)original).go, null, map);
			root.name += "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform))
					foreach (var f in Fields(c.GetType()))
						f.SetValue(pair.Value, Copy(f.GetValue(c), map));
			if (place)
			{
				root.transform.localPosition = position;
				root.transform.localRotation = rotation;
			}
			Wake(root, true);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, active = source.active };
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			go.transform._parent = parent;
			parent?.children.Add(go.transform);
			foreach (var c in source.components)
			{
				if (c is Transform)
					continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = go;
				if (c is Behaviour b)
					((Behaviour)copy).on = b.on;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (var t in source.transform.children)
				CopyTree(t.go, go.transform, map);
			return go;
		}

		static object Copy(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out var mapped) ? mapped : o;
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Copy(array.GetValue(i), map), i);
				return copy;
			}
			var type = value?.GetType();
			if (value is IList list && type.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in list)
					copy.Add(Copy(item, map));
				return copy;
			}
			if (type != null && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
			{
				var copy = Activator.CreateInstance(type, true);
				foreach (var f in Fields(type))
					f.SetValue(copy, Copy(f.GetValue(value), map));
				return copy;
			}
			return value;
		}

		static FieldInfo[] Fields(Type type)
		{
			if (fields.TryGetValue(type, out var found))
				return found;
			var list = new List<FieldInfo>();
			for (var t = type; t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (t.Assembly == typeof(Engine).Assembly
						|| f.IsPublic && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						list.Add(f);
			return fields[type] = list.ToArray();
		}

		/// <summary>Enabled box colliders on active scene objects, in creation order.</summary>
		internal static List<BoxCollider2D> Colliders()
		{
			var list = new List<BoxCollider2D>();
			foreach (var go in objects)
				if (go.activeInHierarchy)
					foreach (var c in go.components)
						if (c is BoxCollider2D box && box.enabled)
							list.Add(box);
			return list;
		}

		/// <summary>Pairs that overlap now but did not at the last check get OnTriggerEnter2D on both objects.</summary>
		static void Triggers()
		{
			var cs = Colliders();
			var min = new Vector2[cs.Count];
			var max = new Vector2[cs.Count];
			for (int i = 0; i < cs.Count; i++)
				cs[i].Bounds(out min[i], out max[i]);
			var pairs = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
					if (cs[i].go != cs[j].go && min[i].x < max[j].x && min[j].x < max[i].x && min[i].y < max[j].y && min[j].y < max[i].y)
						pairs.Add((cs[i], cs[j]));
			foreach (var (a, b) in pairs)
				if (!touching.Contains((a, b)))
				{
					Touch(a, b);
					Touch(b, a);
				}
			touching = new HashSet<(Collider2D, Collider2D)>(pairs);
		}

		static void Touch(Collider2D self, Collider2D other)
		{
			if (self.go.activeInHierarchy)
				foreach (var b in self.go.components.OfType<MonoBehaviour>().ToArray())
					Send(b, "OnTriggerEnter2D", other);
		}
	}

	/// <summary>Frame times set by Engine.Tick; timeSinceLevelLoad is scaled.</summary>
	public static class Time
	{
		internal static double now, real;

		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float timeSinceLevelLoad => (float)now;
	}

	/// <summary>The pointer (mouse button 0) and back key state that the driver sets.</summary>
	public static class Input
	{
		internal static bool held, pressed, down, back, escape;

		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && escape;
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}
}
