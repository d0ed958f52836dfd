// Stand-in for the Unity engine (UnityEngine and its SceneManagement, Events and EventSystems
// namespaces): only the members that the game's scripts and the player call, on a small scene
// graph with frames, coroutines and scene loading. Engine, at the end, is the host's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (Gone(a) && Gone(b));
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => base.Equals(other);
		public override int GetHashCode() => base.GetHashCode();
		static bool Gone(Object o) => o is null || o.destroyed;

		public static void Destroy(Object target)
		{
			// Destroy takes effect at once in this stub, so the object equals null on the very
			// next line; Unity delays the actual destruction until after the current Update loop.
			if (target is GameObject o) {
				o.Remove();
			} else if (target is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		public static GameObject Instantiate(GameObject original) => original.Copy();

		/// <summary>
		/// Only a GameObject can be passed here, since a Component fails the cast, while Unity also
		/// accepts a component and keeps its GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		/// <summary>
		/// Inactive children are searched too in this stub, unlike Unity, whose
		/// GetComponentInChildren skips inactive objects by default.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform) {
				if (found == null) {
					found = child.GetComponentInChildren<T>();
				}
			}
			return found;
		}

		internal virtual Component CopyTo(GameObject owner)
		{
			// Components are copied field by field, so a reference to another object in the copied
			// hierarchy still points at the original, while Unity's Instantiate redirects such
			// references to the matching clones.
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine(string methodName) => Engine.Run(this, (IEnumerator)Engine.Call(this, methodName));
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		bool active = true;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = Attach(new RectTransform());
			Engine.objects.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => active = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		// While the host builds a scene, Awake waits until all its objects exist.
		public T AddComponent<T>() where T : Component
		{
			T component = Attach(Activator.CreateInstance<T>());
			if (!Engine.building) {
				Engine.Call(component, "Awake");
			}
			return component;
		}

		T Attach<T>(T component) where T : Component
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
		/// a UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

		internal GameObject Copy()
		{
			var copy = new GameObject(name + "(Clone)") { tag = tag, active = active };
			copy.transform.localPosition = transform.localPosition;
			((RectTransform)copy.transform).sizeDelta = ((RectTransform)transform).sizeDelta;
			foreach (var c in components.Where(c => !(c is Transform))) {
				copy.components.Add(c.CopyTo(copy));
			}
			foreach (Transform child in transform) {
				child.gameObject.Copy().transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		internal void Remove()
		{
			foreach (Transform child in transform) {
				child.gameObject.Remove();
			}
			destroyed = true;
			components.ForEach(c => c.destroyed = true);
			transform.SetParent(null, false);
			Engine.objects.Remove(this);
		}
	}

	public class Transform : Component, IEnumerable
	{
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Transform parent { get; private set; }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public static class ColorUtility
	{
		// Reads #RRGGBB and #RRGGBBAA.
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = default;
			// Unity also reads #RGB, #RGBA and color names such as red; this stub returns false
			// for them.
			if (!htmlString.StartsWith("#") || (htmlString.Length != 7 && htmlString.Length != 9)
				|| !uint.TryParse(htmlString.Substring(1), NumberStyles.HexNumber, null, out uint v)) {
				return false;
			}
			if (htmlString.Length == 7) {
				v = v << 8 | 0xFF;
			}
			color = new Color((v >> 24) / 255f, (v >> 16 & 0xFF) / 255f, (v >> 8 & 0xFF) / 255f, (v & 0xFF) / 255f);
			return true;
		}
	}

	public static class Mathf
	{
		public static float Ceil(float f) => MathF.Ceiling(f);
		public static float Floor(float f) => MathF.Floor(f);
		public static float Sqrt(float f) => MathF.Sqrt(f);
		public static int Min(int a, int b) => Math.Min(a, b);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Max(float a, float b) => Math.Max(a, b);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public enum ScreenOrientation { Portrait }

	public static class Screen
	{
		public static ScreenOrientation orientation { get; set; }
	}

	public static class Application
	{
		public static void Quit() => Engine.quit = true;
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public class WaitForSeconds
	{
		/// <summary>
		/// The seconds are ignored: Frame advances each coroutine by one step per frame whatever it
		/// yields, while Unity resumes only after the given time has passed.
		/// </summary>
		public WaitForSeconds(float seconds) { }
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Color color;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		// Standard output stands for the speaker.
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (!AudioListener.pause) {
				Console.WriteLine("sound: " + clip.name);
			}
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public enum RenderMode { ScreenSpaceOverlay }

	public class Canvas : Component
	{
		public RenderMode renderMode;
	}

	// Keeps its values in memory for the run.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static bool HasKey(string key) => ints.ContainsKey(key);
		public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	/// <summary>
	/// The host's side: the scene table (name to builder), loading a scene, one frame of a given
	/// length, a tap on a GameObject and a key press for the next frame.
	/// </summary>
	public static class Engine
	{
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string scene;
		public static bool quit;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static string pending;
		internal static bool building;
		static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();

		public static List<GameObject> roots => objects.Where(o => o.transform.parent is null).ToList();

		public static void Load(string name)
		{
			pending = null;
			roots.Where(o => !o.keep).ToList().ForEach(o => o.Remove());
			int kept = objects.Count;
			scene = name;
			building = true;
			try {
				scenes[name]();
			} finally {
				building = false;
			}
			foreach (var c in objects.Skip(kept).SelectMany(o => o.components).ToList()) {
				// Awake runs here on every new component, even on inactive objects such as the
				// prefabs, while Unity waits until such an object is activated.
				Call(c, "Awake");
			}
		}

		// Start before the first Update, Update on objects active in the hierarchy, then one step
		// of each coroutine; a scene asked for during the frame loads at its end.
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (var b in behaviours.Where(b => !b.started)) {
				if (Live(b)) {
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (var b in behaviours) {
				if (Live(b)) {
					Call(b, "Update");
				}
			}
			foreach (var r in routines.ToList()) {
				if (r.owner == null || !r.routine.MoveNext()) {
					routines.Remove(r);
				}
			}
			keys.Clear();
			if (pending != null) {
				Load(pending);
			}
		}

		static bool Live(MonoBehaviour b) => b != null && b.gameObject.activeInHierarchy;

		public static void Tap(GameObject target)
		{
			foreach (var handler in target.components.OfType<IPointerClickHandler>().ToList()) {
				handler.OnPointerClick(new PointerEventData());
			}
		}

		public static void Press(KeyCode key) => keys.Add(key);

		internal static void Run(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext()) {
				routines.Add((owner, routine));
			}
		}

		// Calls a script's message method by name, as the engine does, private ones included.
		internal static object Call(object target, string method)
		{
			for (var type = target.GetType(); type != null; type = type.BaseType) {
				var m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) {
					return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
				}
			}
			return null;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.pending = sceneName;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() => calls.ToList().ForEach(call => call());
		internal UnityEvent Copy() => new UnityEvent { calls = new List<UnityAction>(calls) };
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}
