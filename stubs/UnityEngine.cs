// Stand-in for the Unity engine and editor (namespaces UnityEngine, UnityEngine.Events, UnityEngine.UI and
// UnityEditor): not Unity, only a plain replacement of the members that src/ calls, so that the scripts build
// and run without it.
// The host (example/ or a test) builds the scene in code and sends the engine's messages itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 one => new Vector2(1, 1);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 Scale(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public override string ToString() => $"({x}, {y})";
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public override string ToString() => $"({x}, {y}, {z})";
	}

	public struct Quaternion {
		public float x, y, z, w;
		public static Quaternion identity => new Quaternion { w = 1 };
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public static class Mathf {
		public static int Max(int a, int b) => Math.Max(a, b);
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application {
		// The host plays the editor's part: it is what sends OnValidate.
		public static bool isEditor = true;
		// False while the host plays edit mode, where coroutines are not resumed.
		public static bool isPlaying = true;
	}

	public static class PlayerPrefs {
		// Kept in a file of the working folder, which the next start reads back.
		const string file = "PlayerPrefs.txt";
		static readonly Dictionary<string, int> values = File.Exists(file)
			? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int value) ? value : defaultValue;
		public static void SetInt(string key, int value) { values[key] = value; }
		/// <summary>
		/// Values reach the file only through Save here, unlike Unity, which also writes them when
		/// the application quits.
		/// </summary>
		public static void Save() { File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value)); }
	}

	public static class Input {
		// Set by the host.
		public static Vector3 mousePosition;
	}

	public class Object {
		internal static readonly List<Object> live = new List<Object>();
		string objectName;
		bool destroyed;

		public Object() { live.Add(this); }

		public virtual string name { get => objectName; set => objectName = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";

		static bool isNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => isNull(a) ? isNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !isNull(o);

		/// <summary>
		/// This destroys at once here, unlike Unity, where Destroy takes effect after the current
		/// frame's update.
		/// </summary>
		public static void Destroy(Object obj) => DestroyImmediate(obj);

		/// <summary>
		/// No OnDestroy is sent here, unlike Unity, which calls it on the scripts of the destroyed
		/// object.
		/// </summary>
		public static void DestroyImmediate(Object obj) {
			if (isNull(obj)) return;
			if (obj is GameObject go) {
				if (go.activeInHierarchy) go.disable();
				foreach (Transform child in go.transform.children.ToArray()) DestroyImmediate(child.gameObject);
				go.transform.link(null);
				foreach (Component part in go.components) { part.destroyed = true; live.Remove(part); }
			} else if (obj is Component c) {
				if (c is MonoBehaviour m && m.enabled && c.gameObject.activeInHierarchy) GameObject.call(m, "OnDisable", null);
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
			live.Remove(obj);
		}

		// One scene, so nothing is ever unloaded.
		public static void DontDestroyOnLoad(Object target) { }

		static IEnumerable<Object> found() =>
			live.Where(o => o is GameObject g ? g.activeInHierarchy : !(o is Component c) || c.gameObject.activeInHierarchy);
		public static Object FindObjectOfType(Type type) => found().FirstOrDefault(type.IsInstanceOfType);
		public static T[] FindObjectsOfType<T>() where T : Object => found().OfType<T>().ToArray();

		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, (Transform)null);

		// The copy keeps the original's local position, rotation and scale, under the parent.
		public static T Instantiate<T>(T original, Transform parent) where T : Object {
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject copy = copyOf(source, parent);
			return original is GameObject ? copy as T : copy.components[source.components.IndexOf(original as Component)] as T;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			Instantiate(original, position, rotation, null);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
			T copy = Instantiate(original, parent);
			Transform t = copy is GameObject g ? g.transform : (copy as Component).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		// Clones the object with its children and components, whose public fields are copied.
		static GameObject copyOf(GameObject source, Transform parent) {
			// The copy keeps the source's name, unlike Unity, which appends (Clone) to the top
			// object's name.
			GameObject copy = new GameObject(source.name, source.transform.GetType());
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			copy.transform.link(parent);
			foreach (Component c in source.components) {
				Component to = c is Transform ? copy.transform : copy.AddComponent(c.GetType());
				// Only public fields are copied, and references keep pointing where they did.
				// Unity also copies serialized private fields and points references within the
				// original's hierarchy at the matching parts of the copy.
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) f.SetValue(to, f.GetValue(c));
			}
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Transform child in source.transform.children) copyOf(child.gameObject, copy.transform);
			return copy;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();

		// A Transform type among the types (RectTransform) becomes the object's transform.
		public GameObject(string name, params Type[] types) {
			this.name = name;
			transform = (Transform)AddComponent(types.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
			foreach (Type t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
		}

		public Transform transform { get; }
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Activating sends no OnEnable here, and deactivating calls OnDisable only on this
		/// object's scripts. Unity sends OnEnable, and also calls OnDisable on the scripts of
		/// active children.
		/// </summary>
		public void SetActive(bool value) {
			if (activeInHierarchy && !value) disable();
			activeSelf = value;
		}

		/// <summary>
		/// No Awake or OnEnable runs on the new component here, unlike Unity, which calls them at
		/// once on an active object.
		/// </summary>
		public Component AddComponent(Type componentType) {
			Component c = (Component)Activator.CreateInstance(componentType);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component[] GetComponents(Type type) => components.Where(type.IsInstanceOfType).ToArray();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public static GameObject[] FindGameObjectsWithTag(string tag) => FindObjectsOfType<GameObject>().Where(g => g.tag == tag).ToArray();

		// Calls the method of that name, whatever its access, on each script of the object.
		public void SendMessage(string methodName, object value = null) {
			// Inactive objects still get the message here, and a message no script answers passes
			// silently. Unity skips inactive objects and by default logs an error when there is no
			// receiver.
			foreach (MonoBehaviour m in GetComponents<MonoBehaviour>()) call(m, methodName, value);
		}

		internal void disable() {
			foreach (MonoBehaviour m in GetComponents<MonoBehaviour>()) if (m.enabled) call(m, "OnDisable", null);
		}

		internal static void call(MonoBehaviour m, string methodName, object value) {
			Type[] types = value == null ? Type.EmptyTypes : new[] { value.GetType() };
			MethodInfo method = m.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
			method?.Invoke(m, value == null ? null : new[] { value });
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
	}

	public class Behaviour : Component {
		/// <summary>
		/// Changing enabled calls no OnEnable or OnDisable here, unlike Unity.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		class Routine { public MonoBehaviour owner; public IEnumerator body; public float wait; }
		static readonly List<Routine> routines = new List<Routine>();

		// Runs the routine to its first yield; passTime resumes it.
		public void StartCoroutine(IEnumerator routine) => step(new Routine { owner = this, body = routine });

		static void step(Routine r) {
			if (!r.body.MoveNext()) return;
			r.wait = r.body.Current is WaitForSeconds w ? w.seconds : 0;
			routines.Add(r);
		}

		// The host's call, not the engine's API: lets seconds of game time pass, resuming each coroutine
		// whose wait is over. A destroyed script's coroutines end. In edit mode it is the editor's next
		// update instead, which runs and clears EditorApplication.delayCall.
		public static void passTime(float seconds) {
			if (!Application.isPlaying) {
				UnityEditor.EditorApplication.CallbackFunction calls = UnityEditor.EditorApplication.delayCall;
				UnityEditor.EditorApplication.delayCall = null;
				calls?.Invoke();
				return;
			}
			foreach (Routine r in routines.ToArray()) {
				r.wait -= seconds;
				// Only a destroyed owner ends a routine here, unlike Unity, which also stops the
				// coroutines of a script whose object is deactivated.
				if (r.owner != null && r.wait > 0) continue;
				routines.Remove(r);
				if (r.owner != null) step(r);
			}
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component {
		Transform up;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public bool hasChanged { get; set; } = true;

		// Setting the parent keeps the world position.
		public Transform parent {
			get => up;
			set { Vector3 world = position; link(value); position = world; }
		}

		internal void link(Transform value) {
			up?.children.Remove(this);
			up = value;
			value?.children.Add(this);
			hasChanged = true;
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public int GetSiblingIndex() => up == null ? 0 : up.children.IndexOf(this);

		public void SetSiblingIndex(int index) {
			if (up == null) return;
			up.children.Remove(this);
			up.children.Insert(Math.Clamp(index, 0, up.children.Count), this);
		}

		public Vector3 localPosition { get => localPos; set { localPos = value; hasChanged = true; } }
		public Quaternion localRotation { get => localRot; set { localRot = value; hasChanged = true; } }
		public Vector3 localScale { get => localScl; set { localScl = value; hasChanged = true; } }
		// Rotation is carried but left out of the arithmetic: the scenes are 2D and unrotated.
		public Quaternion rotation { get => localRotation; set => localRotation = value; }

		public Vector3 position {
			get => up == null ? localPos : up.transformPoint(localPos);
			set => localPosition = up == null ? value : up.InverseTransformPoint(value);
		}

		Vector3 transformPoint(Vector3 p) {
			Vector3 local = Vector3.Scale(p, localScl) + localPos;
			return up == null ? local : up.transformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			if (up != null) p = up.InverseTransformPoint(p);
			p = p - localPos;
			return new Vector3(p.x / localScl.x, p.y / localScl.y, p.z / localScl.z);
		}
	}

	// Anchors, pivot, sizeDelta, offsets and rect follow the engine's documented relations.
	public class RectTransform : Transform {
		public enum Axis { Horizontal, Vertical }

		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100, 100);

		Rect parentRect => parent is RectTransform p ? p.rect : new Rect();

		public Rect rect {
			get {
				Rect p = parentRect;
				float w = p.width * (anchorMax.x - anchorMin.x) + sizeDelta.x;
				float h = p.height * (anchorMax.y - anchorMin.y) + sizeDelta.y;
				return new Rect(-pivot.x * w, -pivot.y * h, w, h);
			}
		}

		// The pivot's place from the point of the anchors at the pivot's proportion.
		Vector2 anchoredPosition {
			get {
				Rect p = parentRect;
				Vector2 a = anchorMin + Vector2.Scale(anchorMax - anchorMin, pivot);
				return (Vector2)localPosition - new Vector2(p.x + p.width * a.x, p.y + p.height * a.y);
			}
		}

		public Vector2 offsetMin {
			get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
			set { Vector2 d = value - offsetMin; sizeDelta = sizeDelta - d; move(Vector2.Scale(d, Vector2.one - pivot)); }
		}

		public Vector2 offsetMax {
			get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
			set { Vector2 d = value - offsetMax; sizeDelta = sizeDelta + d; move(Vector2.Scale(d, pivot)); }
		}

		void move(Vector2 d) => localPosition = localPosition + (Vector3)d;

		public void SetSizeWithCurrentAnchors(Axis axis, float size) {
			Rect p = parentRect;
			if (axis == Axis.Horizontal) sizeDelta.x = size - p.width * (anchorMax.x - anchorMin.x);
			else sizeDelta.y = size - p.height * (anchorMax.y - anchorMin.y);
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public int pixelWidth = 800, pixelHeight = 600;

		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

		// Orthographic: the screen's height spans twice orthographicSize, centred on the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float unit = 2 * orthographicSize / pixelHeight;
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - pixelWidth / 2f) * unit, c.y + (position.y - pixelHeight / 2f) * unit, c.z + position.z);
		}
	}

	public class Canvas : Behaviour {
		public int sortingOrder;
	}

	public class AudioListener : Behaviour {
		public static float volume = 1;
	}

	public abstract class Collider2D : Behaviour {
		public abstract bool OverlapPoint(Vector2 point);
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;

		public override bool OverlapPoint(Vector2 point) {
			Vector3 p = transform.InverseTransformPoint(point);
			return Math.Abs(p.x) <= size.x / 2 && Math.Abs(p.y) <= size.y / 2;
		}
	}

	// Made by the host from the other body's collider.
	public class Collision2D {
		public Collision2D(Collider2D collider) { this.collider = collider; }
		public Collider2D collider { get; }
		public GameObject gameObject => collider.gameObject;
	}

	public class Rigidbody2D : Component {
		public bool simulated = true;
	}

	public class Sprite : Object { }
	public class Texture : Object { }
	public class AudioClip : Object { }
	public class Mesh : Object { }
	public class Material : Object { }

	public static class Resources {
		public static Object[] FindObjectsOfTypeAll(Type type) => Object.live.Where(type.IsInstanceOfType).ToArray();
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent {
		UnityAction calls;
		public void AddListener(UnityAction call) { calls += call; }
		public void Invoke() { calls?.Invoke(); }
	}

	public class UnityEvent<T0, T1> {
		UnityAction<T0, T1> calls;
		public void AddListener(UnityAction<T0, T1> call) { calls += call; }
		public void Invoke(T0 arg0, T1 arg1) { calls?.Invoke(arg0, arg1); }
	}
}

namespace UnityEngine.UI {
	public class Image : MonoBehaviour {
		public Sprite sprite;
	}

	// A click invokes onClick.
	public class Button : MonoBehaviour {
		public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
	}
}

namespace UnityEditor {

	public static class EditorApplication {
		public delegate void CallbackFunction();
		public static CallbackFunction delayCall;
	}
}
