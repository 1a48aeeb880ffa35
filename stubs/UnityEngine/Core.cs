// Stand-in for the Unity engine: objects, components, the scene and the player loop, written from
// what the game scripts call. Engine holds the host-side part (frames, input, contacts, prefabs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		public string name = "";
		internal bool destroyed;

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !Dead(o);
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object o && this == o;
		public override int GetHashCode() => base.GetHashCode();

		public static Object Instantiate(Object original) => Engine.Clone(original, null, Quaternion.identity);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
		public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);
		public static Object FindObjectOfType(Type type) => Engine.Live().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab;
		public string tag = "Untagged";
		public bool active = true;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			AddComponent(typeof(Transform));
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public Renderer renderer => GetComponent(typeof(Renderer)) as Renderer;
		public Rigidbody rigidbody => GetComponent(typeof(Rigidbody)) as Rigidbody;
		public Collider collider => GetComponent(typeof(Collider)) as Collider;
		public AudioSource audio => GetComponent(typeof(AudioSource)) as AudioSource;
		public Animation animation => GetComponent(typeof(Animation)) as Animation;
		public ParticleEmitter particleEmitter => GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public T GetComponent<T>() where T : Component => GetComponent(typeof(T)) as T;
		/// <summary>
		/// This includes components on inactive children. Unity's GetComponentsInChildren(Type)
		/// skips inactive objects by default.
		/// </summary>
		public Component[] GetComponentsInChildren(Type type) =>
			components.Where(type.IsInstanceOfType).Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren(type))).ToArray();

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (var child in transform.children) child.gameObject.SetActiveRecursively(state);
		}

		/// <summary>Calls the method of that name, private too, on each component.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A method name that no component has is silently ignored here. Unity's SendMessage,
			// with its default option, reports an error when no receiver is found.
			foreach (var c in components.ToArray()) Engine.Call(c, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public AudioSource audio => gameObject.audio;
		public Animation animation => gameObject.animation;
		public ParticleEmitter particleEmitter => gameObject.particleEmitter;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public Component[] GetComponentsInChildren(Type type) => gameObject.GetComponentsInChildren(type);
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		/// <summary>Runs the routine to its first yield now, then once a frame after Update.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext()) Engine.coroutines.Add((this, routine));
		}

		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				// The local position is kept, so the world position moves with the new parent.
				// Unity's parent setter keeps the world position instead.
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}
		public Vector3 position
		{
			// Only the parent's position is added. Unity also applies the parent's rotation and
			// scale.
			get => parentTransform ? parentTransform.position + localPosition : localPosition;
			set => localPosition = parentTransform ? value - parentTransform.position : value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// This matches only a direct child's exact name. Unity's Transform.Find also accepts a
		/// path separated by '/'.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
		public Transform FindChild(string name) => Find(name);
	}

	/// <summary>The host's side of the engine: the scene, the player loop, input, contacts.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The text of every GUI control drawn in the last frame, in order.</summary>
		public static readonly List<string> Drawn = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static string LevelToLoad;
		public static bool QuitRequested;

		internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && g.active);

		/// <summary>The first live object of that name in the scene.</summary>
		public static GameObject Find(string name) => objects.FirstOrDefault(g => !g.destroyed && g.name == name);

		/// <summary>Takes the object and its children out of the scene, as a prefab kept for Instantiate.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.prefab = true;
			objects.Remove(go);
			foreach (var child in go.transform.children) MakePrefab(child.gameObject);
			return go;
		}

		/// <summary>Empties the scene and the frame state, as a level load does.</summary>
		public static void ClearScene()
		{
			foreach (var g in objects.ToList()) Remove(g);
			destroyQueue.Clear();
			coroutines.Clear();
			Drawn.Clear();
			LevelToLoad = null;
		}

		/// <summary>Everything back to a fresh start, between tests.</summary>
		public static void Reset()
		{
			ClearScene();
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.Clear();
			GUI.clicks.Clear();
			GUI.queuedClicks.Clear();
			PlayerPrefs.DeleteAll();
			OpenedUrls.Clear();
			QuitRequested = false;
			AdBannerObserver.Reset();
		}

		public static void Touch(int fingerId, TouchPhase phase, Vector2 position, Vector2 delta = default) =>
			Input.queuedTouches.Add(new Touch { fingerId = fingerId, phase = phase, position = position, deltaPosition = delta });
		public static void KeyUp(string key) => Input.queuedKeys.Add(key.ToLowerInvariant());
		public static void MouseUp() => Input.queuedMouseUp = true;
		/// <summary>Clicks the GUI control that shows this text in the next frame.</summary>
		public static void Click(string text) => GUI.queuedClicks.Add(text);

		/// <summary>Delivers a physics contact to both objects: a trigger where either collider is one.</summary>
		public static void Contact(GameObject a, GameObject b)
		{
			Collider ca = a.collider, cb = b.collider;
			if (!ca || !cb || !ca.enabled || !cb.enabled) return;
			if (ca.isTrigger || cb.isTrigger)
			{
				a.SendMessage("OnTriggerEnter", cb);
				b.SendMessage("OnTriggerEnter", ca);
			}
			else
			{
				a.SendMessage("OnCollisionEnter", new Collision(b));
				b.SendMessage("OnCollisionEnter", new Collision(a));
			}
		}

		/// <summary>One frame of the player loop: Awake, Start, Update, coroutines, OnGUI, then destroys.</summary>
		public static void Frame(float step)
		{
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			GUI.NextFrame();
			var behaviours = Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in behaviours.Where(b => !b.awake)) Wake(b);
			foreach (var b in behaviours.Where(b => !b.started && Running(b)))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (var b in behaviours.Where(Running)) Call(b, "Update");
			foreach (var co in coroutines.ToList())
			{
				// Apart from an unfinished WWW, every yielded value resumes the routine in the
				// next frame. Unity waits, for example, the full time of a WaitForSeconds.
				if (!co.owner.gameObject || co.routine.Current is WWW w && !w.isDone) continue;
				if (!co.routine.MoveNext()) coroutines.Remove(co);
			}
			coroutines.RemoveAll(co => !co.owner.gameObject);
			Drawn.Clear();
			foreach (var b in behaviours.Where(Running)) Call(b, "OnGUI");
			foreach (var o in destroyQueue.ToList()) Remove(o);
			destroyQueue.Clear();
		}

		static bool Running(MonoBehaviour b) => !b.destroyed && b.gameObject.active && !b.gameObject.destroyed;

		static void Wake(MonoBehaviour b)
		{
			b.awake = true;
			Call(b, "Awake");
		}

		static void Remove(Object o)
		{
			if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			var g = (GameObject)o;
			g.transform.parent = null;
			foreach (var child in g.transform.children.ToList()) Remove(child.gameObject);
			foreach (var part in g.components) part.destroyed = true;
			g.destroyed = true;
			objects.Remove(g);
		}

		internal static void Call(Component c, string name, object arg = null)
		{
			var key = (c.GetType(), name);
			if (!methods.TryGetValue(key, out var m))
				methods[key] = m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = position.HasValue ? rotation : source.transform.rotation;
			foreach (var b in copy.GetComponentsInChildren(typeof(MonoBehaviour)).Cast<MonoBehaviour>())
				if (b.gameObject.active) Wake(b);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			map[source] = copy;
			foreach (var c in source.components)
			{
				var cc = c is Transform ? copy.transform : copy.AddComponent(c.GetType());
				map[c] = cc;
				CopyFields(c, cc);
			}
			foreach (var child in source.transform.children)
				CopyTree(child.gameObject, map).transform.parent = copy.transform;
			return copy;
		}

		// Public fields are copied (arrays as copies); the engine's own components keep all their state.
		static void CopyFields(Component from, Component to)
		{
			bool own = from.GetType().Assembly == typeof(Engine).Assembly;
			for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Behaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || own) && !(from is Transform && (f.Name == "children" || f.Name == "parentTransform")))
						f.SetValue(to, f.GetValue(from) is Array a ? a.Clone() : f.GetValue(from));
		}
	}
}
