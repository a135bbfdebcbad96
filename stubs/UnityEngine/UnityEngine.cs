// A plain stand-in for the Unity engine, the scripts' host: only the members they call, doing
// plainly what the scripts rely on. No physics, rendering or sound device: Rigidbody2D only
// holds its values, AudioSource only marks itself playing, OpenURL prints the address.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		// Copies the component's object with its components and children into the scene.
		public static T Instantiate<T> (T original) where T : Component
		{
			GameObject copy = Copy (original.gameObject, null);
			return (T)copy.components [original.gameObject.components.IndexOf (original)];
		}

		static GameObject Copy (GameObject original, Transform parent)
		{
			var copy = new GameObject (original.name) { tag = original.tag, active = original.active };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.rotation = original.transform.rotation;
			foreach (Component c in original.components.Skip (1))
				copy.Add (c.Clone ());
			foreach (Transform child in original.transform.children)
				Copy (child.gameObject, copy.transform);
			return copy;
		}

		// Removes the object and its children from the scene.
		public static void Destroy (Object obj)
		{
			Transform t = ((GameObject)obj).transform;
			t.siblings.Remove (t);
			t.parentTransform = null;
		}
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public bool active = true;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			Add (new Transform ());
			Host.roots.Add (transform);
		}

		public Transform transform { get { return (Transform)components [0]; } }

		// False when this object or a parent is inactive, or when it is not in the scene.
		public bool activeInHierarchy {
			get {
				Transform parent = transform.parent;
				return active && (parent == null ? Host.roots.Contains (transform) : parent.gameObject.activeInHierarchy);
			}
		}

		public T AddComponent<T> () where T : Component, new()
		{
			return (T)Add (new T ());
		}

		internal Component Add (Component c)
		{
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		// Calls the named method, public or not, on every script of this object.
		public void SendMessage (string methodName, object value = null)
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour> ().ToList ())
				Host.Call (script, methodName, value);
		}

		internal static IEnumerable<GameObject> Active ()
		{
			return Host.roots.ToList ().SelectMany (t => t.Tree ()).Select (t => t.gameObject).Where (g => g.activeInHierarchy);
		}

		public static GameObject Find (string name)
		{
			return Active ().FirstOrDefault (g => g.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return Active ().FirstOrDefault (g => g.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Active ().Where (g => g.tag == tag).ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		internal Component Clone ()
		{
			return (Component)MemberwiseClone ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the named method once that much frame time has passed.
		public void Invoke (string methodName, float time)
		{
			Host.invokes.Add ((Host.time + time, this, methodName));
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		// Setting the parent keeps the local position.
		public Transform parent {
			get { return parentTransform; }
			set {
				siblings.Remove (this);
				parentTransform = value;
				siblings.Add (this);
			}
		}

		internal List<Transform> siblings { get { return parentTransform == null ? Host.roots : parentTransform.children; } }

		// World position: the parent's position plus the local one.
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children [index];
		}

		internal IEnumerable<Transform> Tree ()
		{
			return new[] { this }.Concat (children.SelectMany (c => c.Tree ()));
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3 (Vector2 v)
		{
			return new Vector3 (v.x, v.y, 0);
		}

		public static implicit operator Vector2 (Vector3 v)
		{
			return new Vector2 (v.x, v.y);
		}

		public override string ToString ()
		{
			return string.Format ("({0:0.##}, {1:0.##})", x, y);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		// The angle between the two in degrees, 0 to 180.
		public static float Angle (Vector3 from, Vector3 to)
		{
			double lengths = Math.Sqrt ((from.x * from.x + from.y * from.y + from.z * from.z) * (to.x * to.x + to.y * to.y + to.z * to.z));
			if (lengths == 0)
				return 0;
			double cos = (from.x * to.x + from.y * to.y + from.z * to.z) / lengths;
			return (float)(Math.Acos (Math.Clamp (cos, -1, 1)) * 180 / Math.PI);
		}
	}

	// Holds the Euler angles it is given; nothing is rotated here.
	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion (); } }

		public Vector3 eulerAngles { get; set; }
	}

	public struct Color
	{
		public float r, g, b, a;
	}

	public static class Mathf
	{
		public static float Pow (float f, float p)
		{
			return (float)Math.Pow (f, p);
		}

		public static float Abs (float f)
		{
			return Math.Abs (f);
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public enum ScreenOrientation
	{
		Portrait = 1,
		LandscapeLeft = 3
	}

	public static class Screen
	{
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static int loadedLevel;

		// Unloads the current scene's objects and has the host build scene index.
		public static void LoadLevel (int index)
		{
			Host.roots.Clear ();
			Host.invokes.Clear ();
			loadedLevel = index;
			if (Host.buildScene != null)
				Host.buildScene (index);
		}

		// There is no browser or store here: the address is printed.
		public static void OpenURL (string url)
		{
			Console.WriteLine ("OpenURL: " + url);
		}
	}

	// Keeps its values in memory for the run.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int> ();

		public static int GetInt (string key)
		{
			return values.GetValueOrDefault (key);
		}

		public static void SetInt (string key, int value)
		{
			values [key] = value;
		}

		public static void DeleteAll ()
		{
			values.Clear ();
		}
	}

	public struct Touch
	{
		public Vector2 position;
	}

	// The touches are the ones the host sets.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch (int index)
		{
			return touches [index];
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		// The Camera on the object tagged "MainCamera".
		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag ("MainCamera");
				return go == null ? null : go.GetComponent<Camera> ();
			}
		}

		// Maps screen pixels orthographically around the camera's position.
		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3 (c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
		}
	}

	public class Rigidbody2D : Component
	{
		public float gravityScale = 1;
		public bool isKinematic;
		public Vector2 velocity;

		// With no physics a torque turns nothing.
		public void AddTorque (float torque)
		{
		}
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1, 1);
		public Vector2 offset;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying;

		public void Play ()
		{
			isPlaying = true;
		}
	}

	public class Sprite : Object
	{
	}

	// The host's part of the engine, not a Unity member: the scene's root objects, the builder
	// that LoadLevel calls, and the frame step.
	public static class Host
	{
		public static readonly List<Transform> roots = new List<Transform> ();
		public static Action<int> buildScene;
		internal static readonly List<(float at, MonoBehaviour script, string method)> invokes = new List<(float, MonoBehaviour, string)> ();
		internal static float time;
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour> ();

		// One frame: Awake and Start once for each new script on an object active in the
		// hierarchy, then FixedUpdate and Update for each, then the Invoke calls that are due.
		public static void Step (float deltaTime)
		{
			Time.deltaTime = deltaTime;
			time += deltaTime;
			List<MonoBehaviour> scripts = GameObject.Active ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (string method in new[] { "Awake", "Start", "FixedUpdate", "Update" })
				foreach (MonoBehaviour script in scripts)
					if (script.gameObject.activeInHierarchy && (method.EndsWith ("Update") || !started.Contains (script)))
						Call (script, method, null);
			started.UnionWith (scripts);
			foreach (var due in invokes.Where (i => i.at <= time).ToList ()) {
				invokes.Remove (due);
				Call (due.script, due.method, null);
			}
		}

		internal static void Call (MonoBehaviour script, string method, object value)
		{
			MethodInfo m = script.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke (script, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Length == 0 ? null : new[] { value }, null);
		}
	}
}

namespace UnityEngine.UI
{
	public class ScrollRect : Behaviour
	{
		public float verticalNormalizedPosition = 1;
	}

	public class Image : Behaviour
	{
		public Color color;
		public Sprite sprite;
	}

	public class Text : Behaviour
	{
		public string text;
	}

	public class Button : Behaviour
	{
	}
}

// The scripts import this namespace and call nothing in it.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}
