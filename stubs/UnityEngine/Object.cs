// Stand-in for Unity's engine (not rebuilt here): Object, GameObject, Component, Behaviour and
// MonoBehaviour with the lifetime rules the game relies on (Engine.cs runs them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Base of everything the engine owns; a destroyed object compares equal to null.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string _name;

		/// <summary>A component's name is its GameObject's name.</summary>
		public string name
		{
			get => this is Component c ? c.gameObject.name : _name;
			set { if (this is Component c) c.gameObject.name = value; else _name = value; }
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) => Engine.Destroy(obj);

		/// <summary>Deep copy of the hierarchy at the scene root; a component gives the copy's component.</summary>
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, false, default, default);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, true, position, rotation);

		/// <summary>The first component of type T on an active scene object, in creation order.</summary>
		public static T FindObjectOfType<T>() where T : Object => Live<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Live<T>().ToArray();

		static IEnumerable<T> Live<T>() => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>();

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
		public override int GetHashCode() => base.GetHashCode();
	}

	/// <summary>
	/// A scene node: its Transform, its components, a tag and an active flag.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool asset;
		internal bool active = true;

		/// <summary>Active, at the scene root.</summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { go = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public bool activeSelf => active;

		/// <summary>False for prefabs and under an inactive parent.</summary>
		public bool activeInHierarchy => active && !asset && (transform._parent is null || transform._parent.go.activeInHierarchy);

		/// <summary>Deactivating calls OnDisable and stops the coroutines of this object and its children.</summary>
		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				Engine.ActiveChanged(this, !was);
		}

		public bool CompareTag(string tag) => this.tag == tag;

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T t)
					return t;
			return default;
		}

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		/// <summary>This object's and its descendants' components, depth first.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(includeInactive, list);
			return list.ToArray();
		}

		void Collect<T>(bool inactive, List<T> list)
		{
			if (!inactive && !activeInHierarchy)
				return;
			list.AddRange(components.OfType<T>());
			foreach (var t in transform.children)
				t.go.Collect(inactive, list);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>Adds what [RequireComponent] asks for first; wakes the new component when the object is active.</summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(r.type.IsInstanceOfType))
					AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour b)
				Engine.WakeOne(b);
			return c;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);

		/// <summary>On this object or the nearest parent holding one.</summary>
		public T GetComponentInParent<T>()
		{
			for (var t = transform; !(t is null); t = t._parent)
			{
				var c = t.go.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default;
		}
	}

	public class Behaviour : Component
	{
		internal bool on = true;

		/// <summary>Switching calls OnEnable/OnDisable on an awake object; coroutines keep running.</summary>
		public bool enabled
		{
			get => on;
			set
			{
				if (on == value)
					return;
				on = value;
				if (this is MonoBehaviour b)
				{
					if (value)
						Engine.WakeOne(b);
					else
						Engine.Disable(b);
				}
			}
		}
	}

	/// <summary>
	/// Base of the game's scripts: gets its messages by name from the engine and runs coroutines.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabled, started;

		/// <summary>Runs the routine up to its first yield now; null (and a logged error) on an inactive object.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Engine.Log.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (var c in Engine.coroutines)
				if (ReferenceEquals(c.owner, this))
					c.done = true;
		}
	}
}
