// Stand-in for the Unity engine, not Unity itself: only the members that src/ calls, so that the
// scripts build and run under Mono. Host.cs plays the part that Unity plays for scripts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		// As in Unity, a destroyed object tests false, so cached references are looked up again.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static Object FindObjectOfType(Type type)
		{
			return Host.activeObjects.SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((target as Component)?.gameObject ?? (GameObject)target).kept = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) { active = value; }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		// As in Unity, adding a component runs its Awake.
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			Host.Send(component, "Awake");
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Setting enabled only flips the flag here; Unity would also call OnEnable or OnDisable.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(Tuple.Create(this, methodName, Host.time + time));
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 forward = new Vector3(0, 0, 1);
		public Transform parent { get; private set; }

		public void SetParent(Transform value) { parent = value; }

		/// <summary>
		/// worldUp is ignored and only forward is set, to the unit direction toward the target;
		/// Unity's LookAt sets the whole rotation.
		/// </summary>
		public void LookAt(Transform target, Vector3 worldUp)
		{
			Vector3 d = target.position - position;
			forward = new Vector3(d.x / d.magnitude, d.y / d.magnitude, d.z / d.magnitude);
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Ray(Vector3 origin) { this.origin = origin; }
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public class Collider : Component { }
	public class Sprite : Object { }
	public class Texture : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	// Plays for duration seconds of game time.
	public class MovieTexture : Texture
	{
		public float duration;
		float end = -1;
		public void Play() { end = Host.time + duration; }
		public bool isPlaying { get { return Host.time < end; } }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Returns the first active Camera found, whereas Unity returns the enabled camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }
		/// <summary>
		/// The screen point is ignored and the ray starts at the camera's position; Unity casts the
		/// ray through that point of the screen.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position); }
	}

	public static class Physics
	{
		// Hits the object the visitor points at when it has a collider and is near enough.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			GameObject pointed = Host.pointed;
			hitInfo = new RaycastHit { transform = pointed ? pointed.transform : null };
			return pointed && pointed.activeInHierarchy && pointed.GetComponent<Collider>() != null
				&& (pointed.transform.position - ray.origin).magnitude <= maxDistance;
		}
	}

	public enum CursorLockMode { None, Locked }
	public enum KeyCode { Escape = 27 }

	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool GetKeyDown(KeyCode key) { return Host.keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return Host.mouseButtons.Contains(button); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Application
	{
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MuseuVirtual");

		// The host sets where the data goes; as in Unity, the folder is there when read.
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}

		public static void LoadLevel(string name) { Host.nextScene = name; }
	}

	public class ExecuteInEditModeAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Host.nextScene = sceneName; }
	}
}
