// Stand-in for the Unity engine: only the members that the scripts call, plus Engine, the host's part
// of Unity, which loads levels and steps frames, sending the scripts their messages by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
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

		public override string ToString ()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;
	}

	public class Transform : Object
	{
		public Vector3 position;
		public Quaternion rotation;
	}

	public class GameObject : Object
	{
		public readonly Transform transform = new Transform ();
		readonly List<MonoBehaviour> components = new List<MonoBehaviour> ();
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
		}

		public bool activeSelf {
			get { return active; }
		}

		public void SetActive (bool value)
		{
			if (active == value)
				return;
			active = value;
			foreach (MonoBehaviour component in components)
				if (component.ready)
					Engine.Send (component, value ? "OnEnable" : "OnDisable");
		}

		public T AddComponent<T> () where T : MonoBehaviour, new ()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			Engine.scene.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : MonoBehaviour
		{
			foreach (MonoBehaviour component in components)
				if (component is T)
					return (T)component;
			return null;
		}
	}

	public class MonoBehaviour : Object
	{
		internal bool ready, started;

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		/// <summary>Runs the named method, private ones too, once time seconds of scaled game time have passed.</summary>
		public void Invoke (string methodName, float time)
		{
			Engine.invokes.Add ((this, methodName, Time.timeSinceLevelLoad + time));
		}
	}

	public static class Time
	{
		public static float timeScale = 1;

		public static float deltaTime { get; internal set; }

		internal static double clock;

		public static float timeSinceLevelLoad {
			get { return (float)clock; }
		}
	}

	public enum KeyCode { Escape, UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D }

	public static class Input
	{
		/// <summary>The keys that go down or up in the next frame; the host fills them.</summary>
		public static readonly HashSet<KeyCode> down = new HashSet<KeyCode> (), up = new HashSet<KeyCode> ();

		public static bool GetKeyDown (KeyCode key)
		{
			return down.Contains (key);
		}

		public static bool GetKeyUp (KeyCode key)
		{
			return up.Contains (key);
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel (int index)
		{
			LoadLevel (Engine.levels [index]);
		}

		public static void LoadLevel (string name)
		{
			Engine.loading = name;
		}

		public static void LoadLevelAsync (int index)
		{
			LoadLevel (index);
		}

		public static void LoadLevelAsync (string name)
		{
			LoadLevel (name);
		}

		public static void Quit ()
		{
			Debug.Log ("Application.Quit");
			Engine.quit = true;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue = 0)
		{
			object value;
			return prefs.TryGetValue (key, out value) && value is int ? (int)value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			prefs [key] = value;
		}

		public static float GetFloat (string key, float defaultValue = 0)
		{
			object value;
			return prefs.TryGetValue (key, out value) && value is float ? (float)value : defaultValue;
		}

		public static void SetFloat (string key, float value)
		{
			prefs [key] = value;
		}

		public static void DeleteAll ()
		{
			prefs.Clear ();
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute (float min, float max)
		{
		}
	}

	public class SerializeField : Attribute
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Object
	{
		public AudioClip clip;

		public void Play ()
		{
			Debug.Log ("Play " + clip.name + (AudioListener.volume == 0 ? " (muted)" : ""));
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>
	/// The host's part of Unity. The host sets the build list and the builder that lays out a level's
	/// objects, asks for a level with Application.LoadLevel and steps frames; Quit sets quit.
	/// </summary>
	public static class Engine
	{
		public static string[] levels;
		public static Action<string> builder;
		public static string loading;
		public static bool quit;
		internal static readonly List<MonoBehaviour> scene = new List<MonoBehaviour> ();
		internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)> ();

		/// <summary>
		/// One frame: a requested level loads first; then OnEnable for components the builder has
		/// set up, Start, the clock advances by seconds times timeScale, Update, due Invokes and
		/// LateUpdate, each to components of active GameObjects; then the key events clear.
		/// </summary>
		public static void Step (float seconds)
		{
			if (loading != null)
				Load ();
			MonoBehaviour[] components = scene.ToArray ();
			foreach (MonoBehaviour component in components) {
				if (!component.ready) {
					component.ready = true;
					if (component.gameObject.activeSelf)
						Send (component, "OnEnable");
				}
			}
			foreach (MonoBehaviour component in components) {
				if (!component.started && component.gameObject.activeSelf) {
					component.started = true;
					Send (component, "Start");
				}
			}
			Time.deltaTime = seconds * Time.timeScale;
			Time.clock += Time.deltaTime;
			Broadcast (components, "Update");
			foreach (var call in invokes.ToArray ()) {
				if (call.due <= Time.timeSinceLevelLoad) {
					invokes.Remove (call);
					Send (call.target, call.method);
				}
			}
			Broadcast (components, "LateUpdate");
			Input.down.Clear ();
			Input.up.Clear ();
		}

		static void Load ()
		{
			foreach (MonoBehaviour component in scene) {
				if (component.ready && component.gameObject.activeSelf)
					Send (component, "OnDisable");
				component.ready = false;
			}
			scene.Clear ();
			invokes.Clear ();
			Time.clock = 0;
			Application.loadedLevelName = loading;
			loading = null;
			Debug.Log ("Loaded level " + Application.loadedLevelName);
			builder (Application.loadedLevelName);
		}

		static void Broadcast (MonoBehaviour[] components, string message)
		{
			foreach (MonoBehaviour component in components)
				if (component.started && component.gameObject.activeSelf)
					Send (component, message);
		}

		internal static void Send (MonoBehaviour target, string message)
		{
			MethodInfo method = target.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke (target, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Image : MonoBehaviour
	{
		float fill = 1;

		/// <summary>Clamped to 0..1, as Unity does.</summary>
		public float fillAmount {
			get { return fill; }
			set { fill = Math.Clamp (value, 0, 1); }
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown (PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp (PointerEventData eventData);
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>Only so that the namespace that Upgradelevels names exists; nothing calls it.</summary>
	public interface ISocialPlatform
	{
	}
}
