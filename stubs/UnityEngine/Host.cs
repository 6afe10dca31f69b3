// Stand-in for the part Unity plays for scripts, not Unity itself: frames (Start, Update, OnGUI,
// due Invoke calls), one frame's keys and mouse, pointing at objects, triggers, and loading the
// scenes that the host registered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 0.1f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly HashSet<int> mouseButtons = new HashSet<int>();
		internal static GameObject pointed;
		internal static float time;
		internal static string nextScene;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		public static string scene { get; private set; }

		public static IEnumerable<GameObject> activeObjects { get { return objects.Where(g => g.activeInHierarchy).ToList(); } }

		public static GameObject Find(string name) { return objects.FirstOrDefault(g => g.name == name); }

		public static void Register(string sceneName, Action build) { scenes[sceneName] = build; }

		/// <summary>
		/// Starts anew: everything goes, kept objects too, and the scene is built.
		/// </summary>
		public static void Begin(string sceneName)
		{
			objects.ForEach(g => g.kept = false);
			invokes.Clear();
			keys.Clear();
			mouseButtons.Clear();
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			Load(sceneName);
		}

		static void Load(string sceneName)
		{
			foreach (GameObject g in objects.Where(g => !Root(g).kept))
			{
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
			}
			objects.RemoveAll(g => g.destroyed);
			pointed = null;
			nextScene = null;
			scene = sceneName;
			scenes[sceneName]();
		}

		static GameObject Root(GameObject g)
		{
			return g.transform.parent == null ? g : Root(g.transform.parent.gameObject);
		}

		public static void Frame()
		{
			Each(b => { if (!b.started) { b.started = true; Send(b, "Start"); } });
			Each(b => Send(b, "Update"));
			Each(b => Send(b, "OnGUI"));
			time += FrameTime;
			foreach (var due in invokes.Where(i => i.Item3 <= time).ToList())
			{
				invokes.Remove(due);
				if (due.Item1)
					Send(due.Item1, due.Item2);
			}
			keys.Clear();
			mouseButtons.Clear();
			if (nextScene != null)
				Load(nextScene);
		}

		static void Each(Action<MonoBehaviour> call)
		{
			foreach (MonoBehaviour b in objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
				if (b && b.enabled && b.gameObject.activeInHierarchy)
					call(b);
		}

		public static void Key(KeyCode key) { keys.Add(key); }

		public static void Click() { mouseButtons.Add(0); }

		/// <summary>
		/// The mouse leaves what it pointed at and enters target (null: nothing).
		/// </summary>
		public static void Point(GameObject target)
		{
			if (pointed)
				SendAll(pointed, "OnMouseExit", "OnPointerExit");
			pointed = target;
			if (pointed)
				SendAll(pointed, "OnMouseEnter", "OnPointerEnter");
		}

		public static void Enter(GameObject trigger, GameObject other)
		{
			foreach (MonoBehaviour b in trigger.components.OfType<MonoBehaviour>().ToList())
				Send(b, "OnTriggerEnter", other.GetComponent<Collider>());
		}

		static void SendAll(GameObject target, string mouseMessage, string pointerMessage)
		{
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
			{
				Send(b, mouseMessage);
				Send(b, pointerMessage, new EventSystems.PointerEventData());
			}
		}

		// Calls a script's message by name, public or not; as in Unity, an exception is logged and
		// the frame goes on.
		internal static void Send(object target, string method, params object[] args)
		{
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return;
			try
			{
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}
	}
}
