// Stand-in for the Unity 4 engine (namespace UnityEngine): only the members that the game's scripts,
// the other stand-ins and the example call. Nothing is drawn and no physics runs: the host (the
// example) builds each scene, runs the frames through Engine and reports contacts; what the phone
// would show, play or open is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2 (0, 0); } }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public override string ToString () { return string.Format ("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color (1, 0, 0, 1); } }
		public static Color green { get { return new Color (0, 1, 0, 1); } }
		public static Color blue { get { return new Color (0, 0, 1, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe (float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve (params Keyframe[] keys) { this.keys = keys; }

		/// <summary>
		/// Interpolates linearly between keys; Unity eases between keys along their tangents, which
		/// Keyframe(time, value) sets to zero, so a two-key curve is a straight line here but eases
		/// in and out in Unity.
		/// </summary>
		public float Evaluate (float time)
		{
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++) {
				if (time <= keys[i].time) {
					float t = (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * t;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute (float min, float max) { }
	}

	public class HideInInspector : Attribute { }

	public static class Mathf
	{
		public static float Abs (float f) { return Math.Abs (f); }
	}

	public static class Random
	{
		static System.Random generator = new System.Random ();
		public static int Range (int min, int max) { return generator.Next (min, max); }
		public static float Range (float min, float max) { return min + (float)generator.NextDouble () * (max - min); }
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 480 by 800 pixels, where Unity reports the device's screen.
		/// </summary>
		public static int width = 480, height = 800;
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		/// <summary>
		/// Changed only by the host's tilt command, where Unity reads the device sensor.
		/// </summary>
		public static Vector3 acceleration = new Vector3 (0, -1, 0);
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode> (), up = new HashSet<KeyCode> ();
		public static bool GetKeyUp (KeyCode key) { return up.Contains (key); }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class Application
	{
		public static void OpenURL (string url) { Console.WriteLine ("phone opens " + url); }
		/// <summary>
		/// Sets Engine.quit, which ends the host's input loop.
		/// </summary>
		public static void Quit () { Console.WriteLine ("phone quits the game"); Engine.quit = true; }
		public static void LoadLevel (string name) { Engine.pendingLevel = name; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8, FreezeAll = 126 }

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }

	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static Object Instantiate (Object original) { return Engine.Copy (original); }

		public static void Destroy (Object obj) { Engine.Destroy (obj); }

		public static void DontDestroyOnLoad (Object target)
		{
			(target as GameObject ?? ((Component)target).gameObject).kept = true;
		}

		public static Object FindObjectOfType (Type type)
		{
			return Engine.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).FirstOrDefault (type.IsInstanceOfType);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool kept;
		public string tag = "Untagged";
		public int layer;

		public GameObject (string name)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get; internal set; }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			// No OnEnable or OnDisable message is sent, unlike Unity.
			activeSelf = value;
			if (value)
				Engine.Wake (this);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			// Awake is not called at once as Unity does for an active object; it comes with the
			// next Wake, at a level load, SetActive(true), Instantiate or the start of a frame.
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T GetComponentInChildren<T> () where T : Component
		{
			return GetComponentsInChildren<T> ().FirstOrDefault ();
		}

		public T[] GetComponentsInChildren<T> () where T : Component
		{
			return components.OfType<T> ().Concat (transform.children.Where (c => c.gameObject.activeSelf)
				.SelectMany (c => c.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}

		public void SendMessage (string methodName, object value = null)
		{
			// A missing receiver is silently skipped, where Unity's SendMessage logs an error by
			// default.
			foreach (Component component in components.ToArray ())
				Engine.Send (component, methodName, value);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.objects.Where (o => o.tag == tag && o.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, started;

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }

		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }

		internal Component Copy () { return (Component)MemberwiseClone (); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null)
					parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null)
					value.children.Add (this);
			}
		}

		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine (IEnumerator routine) { Engine.StartCoroutine (this, routine); }

		public void Invoke (string methodName, float time) { Engine.Invoke (this, methodName, time); }
	}

	public class Collider : Component { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public RigidbodyConstraints constraints;

		public void AddForceAtPosition (Vector3 force, Vector3 position)
		{
			// Ignores position, mass and torque: velocity grows by force times deltaTime, and
			// since no physics runs the body never moves on its own.
			velocity = velocity + force * Time.deltaTime;
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Reads no pixels; the texture only carries its size.
		/// </summary>
		public void ReadPixels (Rect source, int destX, int destY) { }
		public void Apply () { }
	}

	public class Material : Object
	{
		public Color color = new Color (1, 1, 1, 1);
		public Texture mainTexture;
		internal Renderer owner;

		internal Material () { }
		public Material (Material source) { color = source.color; mainTexture = source.mainTexture; }
	}

	public class Renderer : Component
	{
		Material ownMaterial;

		/// <summary>
		/// Copied on first use by this renderer, so a copied renderer never colours its original.
		/// </summary>
		public Material material {
			get {
				if (ownMaterial == null || ownMaterial.owner != this)
					ownMaterial = ownMaterial == null ? new Material () : new Material (ownMaterial);
				ownMaterial.owner = this;
				return ownMaterial;
			}
			set { ownMaterial = value; value.owner = this; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color = new Color (1, 1, 1, 1);
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;

		public void Play () { PlayOneShot (clip); }
		/// <summary>
		/// Nothing plays; the clip's name and the volume are printed.
		/// </summary>
		public void PlayOneShot (AudioClip clip) { Console.WriteLine ("sound " + clip.name + " at volume " + volume); }
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		public static Camera main { get { return (Camera)FindObjectOfType (typeof(Camera)); } }

		/// <summary>
		/// Always an orthographic mapping, whatever orthographic says: with size 5 and height 800,
		/// one pixel is 10 / 800 = 0.0125 units.
		/// </summary>
		float unitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3 (c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3 ((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.y - c.y) / unitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	/// <summary>
	/// The host's side: what Unity does between the scripts. Levels are built by the host's
	/// builders in scenes; Frame runs one frame.
	/// </summary>
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static bool quit;
		internal static string pendingLevel;
		static bool building;
		static double now;
		static int frame;
		static List<Routine> routines = new List<Routine> ();
		static List<Routine> invokes = new List<Routine> ();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public string method;
			public double at;
			public int frame;
		}

		public static void PressKey (KeyCode key) { Input.pressed.Add (key); }

		/// <summary>
		/// Destroys every object that is not kept, then builds the level and wakes it.
		/// </summary>
		public static void LoadLevel (string name)
		{
			pendingLevel = null;
			foreach (GameObject o in objects.Where (o => o.transform.parent == null && !o.kept).ToArray ())
				Destroy (o);
			building = true;
			scenes[name] ();
			building = false;
			foreach (GameObject o in objects.ToArray ())
				Wake (o);
		}

		public static void Frame (float deltaTime)
		{
			Time.deltaTime = deltaTime;
			now += deltaTime;
			frame++;
			Input.up = Input.pressed;
			Input.pressed = new HashSet<KeyCode> ();
			foreach (GameObject o in objects.ToArray ())
				Wake (o);
			// FixedUpdate runs exactly once per frame here, before Update, whereas Unity runs it
			// zero or more times by its fixed time step.
			foreach (Behaviour b in Live ().Where (b => !b.started)) {
				b.started = true;
				Send (b, "Start");
			}
			foreach (Behaviour b in Live ().Where (b => b.started))
				Send (b, "FixedUpdate");
			foreach (Behaviour b in Live ().Where (b => b.started))
				Send (b, "Update");
			foreach (Routine call in invokes.Where (r => r.at <= now + 1e-4).ToArray ()) {
				invokes.Remove (call);
				if (!call.owner.destroyed)
					Send (call.owner, call.method);
			}
			foreach (Routine routine in routines.Where (r => r.at <= now + 1e-4 && r.frame <= frame).ToArray ())
				Step (routine);
			if (pendingLevel != null)
				LoadLevel (pendingLevel);
		}

		/// <summary>
		/// Enabled behaviours on active objects, checked again as each is reached.
		/// </summary>
		static IEnumerable<Behaviour> Live ()
		{
			return objects.ToArray ().SelectMany (o => o.components.OfType<Behaviour> ().ToArray ())
				.Where (b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy);
		}

		internal static void Wake (GameObject o)
		{
			if (building || !o.activeInHierarchy)
				return;
			foreach (Component c in o.components.ToArray ().Where (c => !c.awoken)) {
				c.awoken = true;
				Send (c, "Awake");
			}
			foreach (Transform child in o.transform.children.ToArray ())
				Wake (child.gameObject);
		}

		/// <summary>
		/// Calls a message by name, found through the type and its bases even when private.
		/// </summary>
		public static void Send (Component target, string name, object value = null)
		{
			string key = target.GetType () + "." + name;
			MethodInfo method;
			if (!methods.TryGetValue (key, out method)) {
				for (Type t = target.GetType (); method == null && t != null; t = t.BaseType)
					method = t.GetMethod (name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[key] = method;
			}
			if (method == null || target.destroyed)
				return;
			try {
				method.Invoke (target, method.GetParameters ().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
			}
		}

		internal static void Invoke (MonoBehaviour owner, string method, float delay)
		{
			invokes.Add (new Routine { owner = owner, method = method, at = now + delay });
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator steps)
		{
			Routine routine = new Routine { owner = owner, steps = steps };
			routines.Add (routine);
			Step (routine);
		}

		static void Step (Routine routine)
		{
			if (routine.owner.destroyed || !routine.steps.MoveNext ()) {
				routines.Remove (routine);
				return;
			}
			object wait = routine.steps.Current;
			routine.frame = wait is WaitForEndOfFrame ? frame : frame + 1;
			routine.at = now + (wait is WaitForSeconds ? ((WaitForSeconds)wait).seconds : 0);
		}

		internal static Object Copy (Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object> ();
			GameObject copy = Copy (source, null, copies);
			foreach (Component c in copies.Values.OfType<Component> ())
				PointInside (c, copies);
			Wake (copy);
			return copies[original];
		}

		static GameObject Copy (GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject (source.name + "(Clone)") { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
			copy.transform.position = source.transform.position;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			copy.transform.parent = parent;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach (Component c in source.components.Where (c => !(c is Transform))) {
				Component component = c.Copy ();
				component.awoken = component.started = false;
				copy.components.Add (component);
				copies[c] = component;
			}
			foreach (Transform child in source.transform.children)
				Copy (child.gameObject, copy.transform, copies);
			return copy;
		}

		/// <summary>
		/// Points the copy's references to objects of the copied hierarchy at their copies.
		/// </summary>
		static void PointInside (Component c, Dictionary<Object, Object> copies)
		{
			for (Type t = c.GetType (); t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo field in t.GetFields (BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					object value = field.GetValue (c);
					Object copy;
					if (value is Object && copies.TryGetValue ((Object)value, out copy))
						field.SetValue (c, copy);
					else if (value is Object[]) {
						Object[] array = (Object[])((Object[])value).Clone ();
						for (int i = 0; i < array.Length; i++)
							if (array[i] != null && copies.TryGetValue (array[i], out copy))
								array[i] = copy;
						field.SetValue (c, array);
					}
				}
			}
		}

		internal static void Destroy (Object obj)
		{
			// Destruction takes effect at once, unlike Unity, which destroys at the end of the
			// frame.
			obj.destroyed = true;
			GameObject o = obj as GameObject;
			if (o == null) {
				((Component)obj).gameObject.components.Remove ((Component)obj);
				return;
			}
			foreach (Transform child in o.transform.children.ToArray ())
				Destroy (child.gameObject);
			foreach (Component c in o.components)
				c.destroyed = true;
			o.transform.parent = null;
			objects.Remove (o);
		}

		/// <summary>
		/// Empties the world for a new start of the host.
		/// </summary>
		public static void Reset ()
		{
			foreach (GameObject o in objects.ToArray ())
				Destroy (o);
			routines.Clear ();
			invokes.Clear ();
			quit = false;
			pendingLevel = null;
		}
	}
}
