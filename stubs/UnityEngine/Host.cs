// Stand-in for the Unity player's host side: loads a scene, runs frames at 30 a second (Start,
// Update, coroutines, OnGUI, end-of-frame coroutines, destroys, a pending level load) and delivers
// a click, a tap, a drag, a swipe and a key. The example and the tests drive the game through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static Action<string> Output = Console.WriteLine;
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static bool QuitRequested { get { return Application.quit; } }

		internal static void Print(string line) { Log.Add(line); if (Output != null) Output(line); }

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Errors.Add(e.ToString());
			Print("Exception: " + e.GetType().Name + ": " + e.Message);
		}

		// Forgets the scene, the preferences, the log and the plug-ins' state.
		public static void Reset()
		{
			Scene.Clear();
			Coroutines.Clear();
			PlayerPrefs.DeleteAll();
			Log.Clear(); Errors.Clear();
			Time.frameCount = 0;
			Application.pendingLevel = null; Application.quit = false;
			Input.touchList = new Touch[0]; Input.keys.Clear(); Input.mouseMove = Vector2.zero;
			GUI.click = null; GUI.BeginFrame();
			Unibiller.ResetForHost();
			Everyplay.ResetForHost();
		}

		public static void LoadPrefs(string path) { PlayerPrefs.Load(path); }
		public static void SavePrefs(string path) { PlayerPrefs.Save(path); }

		// The old scene's behaviours get OnDestroy and go, and the named one is built; its Start
		// methods run in the next frame.
		public static void Load(string scene)
		{
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnDestroy");
			Scene.Clear();
			Coroutines.Clear();
			Application.loadedLevelName = scene;
			Scenes.Build(scene);
			GUI.BeginFrame();
		}

		// Start of each live behaviour that has not started, as before a frame's input and Update.
		static void StartPending()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				var fresh = Behaviours().Where(b => !b.started).ToList();
				if (fresh.Count == 0) break;
				foreach (MonoBehaviour b in fresh)
					if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
			}
		}

		public static void Frame()
		{
			Time.frameCount++;
			StartPending();
			foreach (MonoBehaviour b in Behaviours()) if (b.started && Live(b)) Call(b, "Update");
			Coroutines.Run(false);
			GUI.BeginFrame();
			foreach (MonoBehaviour b in Behaviours()) if (b.started && Live(b)) Call(b, "OnGUI");
			GUI.click = null;
			Coroutines.Run(true);
			Scene.FlushDestroys();
			if (Application.pendingLevel != null)
			{
				string level = Application.pendingLevel;
				Application.pendingLevel = null;
				Load(level);
			}
			Input.mouseMove = Vector2.zero;
		}

		public static void Wait(float seconds)
		{
			for (int i = 0, n = (int)Math.Round(seconds * 30); i < n && !QuitRequested; i++) Frame();
		}

		// A click at a screen pixel in GUI coordinates (origin top left), then one frame.
		public static void Click(float x, float y)
		{
			GUI.click = new Vector2(x, y);
			Input.mouse = new Vector3(x, Screen.height - y, 0);
			Frame();
		}

		// Mouse down and up on an active object that a raycast could hit, then one frame.
		public static string Tap(string name)
		{
			string why;
			GameObject go = Pointed(name, out why);
			if (go == null) return why;
			Send(go, "OnMouseDown");
			Send(go, "OnMouseUp");
			Frame();
			return null;
		}

		// Mouse down on the object, the pointer moved by dx, dy pixels (GUI direction: dy down) over
		// five frames, mouse up.
		public static string Drag(string name, float dx, float dy)
		{
			string why;
			GameObject go = Pointed(name, out why);
			if (go == null) return why;
			Send(go, "OnMouseDown");
			Frame();
			for (int i = 0; i < 5; i++)
			{
				Input.mouseMove = new Vector2(dx / 5, -dy / 5);
				Input.mouse += (Vector3)Input.mouseMove;
				Send(go, "OnMouseDrag");
				Frame();
			}
			Send(go, "OnMouseUp");
			Frame();
			return null;
		}

		// A two-finger touch from (x1, y1) to (x2, y2) in GUI coordinates over five frames.
		public static void Swipe(float x1, float y1, float x2, float y2)
		{
			for (int i = 0; i <= 4; i++)
			{
				float x = x1 + (x2 - x1) * i / 4, y = y1 + (y2 - y1) * i / 4;
				TouchPhase phase = i == 0 ? TouchPhase.Began : i == 4 ? TouchPhase.Ended : TouchPhase.Moved;
				Input.mouse = new Vector3(x, Screen.height - y, 0);
				Input.touchList = new[] { new Touch { phase = phase }, new Touch { phase = phase } };
				Frame();
			}
			Input.touchList = new Touch[0];
		}

		// Holds a key for one frame; false for an unknown key name.
		public static bool Key(string name)
		{
			KeyCode key;
			if (!Enum.TryParse(name, true, out key)) return false;
			Input.keys.Add(key);
			Frame();
			Input.keys.Remove(key);
			return true;
		}

		// The scene's name, then each button, label and texture drawn in the last frame.
		public static List<string> ScreenLines()
		{
			var lines = new List<string> { "scene " + Application.loadedLevelName };
			lines.AddRange(GUI.drawn.Select(d => d.ToString()));
			return lines;
		}

		// The object a mouse press goes to, once the frame's pending Start calls have run.
		static GameObject Pointed(string name, out string why)
		{
			StartPending();
			GameObject go = GameObject.Find(name);
			why = null;
			if (go == null) { why = "no active object named " + name; return null; }
			bool hit = go.components.Any(c => !c.destroyed && (c is Collider && ((Collider)c).enabled || c is Collider2D && ((Collider2D)c).enabled));
			if (!hit || go.layer == LayerMask.NameToLayer("Ignore Raycast")) { why = name + " takes no clicks"; return null; }
			Camera cam = Camera.main;
			Input.mouse = cam == null ? new Vector3(Screen.width / 2, Screen.height / 2, 0) : cam.WorldToScreenPoint(go.transform.position);
			Input.mouse.z = 0;
			return go;
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Behaviours()
		{
			return Scene.objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Live).ToList();
		}

		static void Send(GameObject go, string message)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Call(b, message);
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static void Call(MonoBehaviour b, string message)
		{
			string key = b.GetType().FullName + "." + message;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
				methods[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null) return;
			try
			{
				object r = m.Invoke(b, null);
				if (r is System.Collections.IEnumerator) b.StartCoroutine((System.Collections.IEnumerator)r);
			}
			catch (Exception e) { Report(e); }
		}
	}
}
