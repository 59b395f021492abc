// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): only what the game's scripts call, doing the plain real thing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objName = "";
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u && this == u; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>
		/// Destroys at once here, so the object compares equal to null right after the call; Unity
		/// defers Destroy until after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Component c) { c.Release(); c.gameObject.components.Remove(c); }
			else obj.destroyed = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return selfActive; } }
		internal static int activations;
		int activeStamp = -1;
		bool activeCache;
		/// <summary>Kept until any object is switched on or off or changes parent.</summary>
		public bool activeInHierarchy
		{
			get
			{
				if (activeStamp != activations) { activeCache = selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); activeStamp = activations; }
				return activeCache;
			}
		}

		public void SetActive(bool value)
		{
			if (value == selfActive) return;
			var before = Tree().Where(g => g.activeInHierarchy).ToList();
			selfActive = value;
			activations++;
			foreach (var g in Tree())
				if (before.Contains(g) != g.activeInHierarchy)
					foreach (var b in g.components.OfType<Behaviour>().ToList())
						if (value) b.Enable(); else b.Disable();
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (var c in transform.children.ToList())
				foreach (var g in c.gameObject.Tree()) yield return g;
		}

		internal void DestroyTree()
		{
			foreach (var g in Tree().ToList())
			{
				foreach (var c in g.components.ToList()) c.Release();
				g.destroyed = true;
				Engine.objects.Remove(g);
				activations++;
			}
			if (transform.parent != null) transform.parent.children.Remove(transform);
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			Serializer.Defaults(c);
			components.Add(c);
			if (c is Collider col) Physics.all.Add(col);
			if (c is Behaviour b && !Engine.loading) b.Enable();
			return c;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		/// <summary>
		/// These include components on inactive objects, while Unity's versions without an
		/// includeInactive argument search only active ones.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component { return Tree().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null); }
		public T[] GetComponentsInChildren<T>() where T : Component { return Tree().SelectMany(g => g.components.OfType<T>()).ToArray(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>
		/// Matches the whole name only, while Unity also accepts a path of names separated by
		/// slashes.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		internal virtual void Disable() { }
		// Destroyed: disabled first, then OnDestroy for a script that woke.
		internal void Release()
		{
			Disable();
			if (this is Behaviour b && b.awoken) Engine.Send(this, "OnDestroy");
			destroyed = true;
			Physics.all.Remove(this as Collider);
		}
	}

	public class Behaviour : Component
	{
		bool on = true;
		internal bool awoken, enabledCalled;
		public bool enabled
		{
			get { return on; }
			set { if (on == value) return; on = value; if (value) Enable(); else Disable(); }
		}
		public bool isActiveAndEnabled { get { return on && gameObject.activeInHierarchy && !destroyed; } }

		// Awake on first activation, then OnEnable; OnDisable when it stops being active and enabled.
		internal void Enable()
		{
			// A disabled behaviour gets no Awake here until it is enabled, while Unity calls Awake
			// on an active object's scripts even when they are disabled.
			if (Engine.loading || !isActiveAndEnabled || enabledCalled) return;
			if (!awoken) { awoken = true; Engine.Send(this, "Awake"); }
			if (!isActiveAndEnabled || enabledCalled) return;
			enabledCalled = true;
			Engine.Send(this, "OnEnable");
		}
		internal override void Disable()
		{
			if (!enabledCalled) return;
			enabledCalled = false;
			Engine.Send(this, "OnDisable");
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Call { owner = this, method = methodName, at = Time.time + time }); }
		public bool IsInvoking(string methodName) { return Engine.invokes.Any(c => c.owner == this && c.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			if (c.Step()) Engine.coroutines.Add(c);
			return c;
		}
	}

	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		// Runs to the next yield; false once the routine has ended.
		internal bool Step()
		{
			try { done = !routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); done = true; }
			return !done;
		}
	}
}
