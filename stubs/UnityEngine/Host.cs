// Stand-in for the Unity engine, which no registry serves: the screen, touches, buttons, the log
// and PlayerPrefs, whose file the host names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>
	/// Unlike Unity, whose Input.touches is a read-only property that the engine fills each frame,
	/// touches here is a plain field that keeps whatever the host sets.
	/// </summary>
	public static class Input
	{
		/// <summary>The touches of this frame, set by the host.</summary>
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch (int index)
		{
			return touches [index];
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object> ();
		static string path;

		/// <summary>The host names the file; what it holds replaces the values in memory.</summary>
		public static void Open (string file)
		{
			path = file;
			values.Clear ();
			if (!File.Exists (file))
				return;
			foreach (string line in File.ReadAllLines (file)) {
				string[] parts = line.Split ('\t');
				if (parts [0] == "int")
					values [parts [1]] = int.Parse (parts [2], CultureInfo.InvariantCulture);
				else if (parts [0] == "float")
					values [parts [1]] = float.Parse (parts [2], CultureInfo.InvariantCulture);
				else
					values [parts [1]] = parts [2];
			}
		}

		/// <summary>Writes every value to the file that Open named.</summary>
		public static void Save ()
		{
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, object> pair in values) {
				string kind = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				lines.Add (kind + "\t" + pair.Key + "\t" + Convert.ToString (pair.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines (path, lines);
		}

		static T Get<T> (string key, T defaultValue)
		{
			object value;
			return values.TryGetValue (key, out value) && value is T ? (T)value : defaultValue;
		}

		public static int GetInt (string key, int defaultValue) { return Get (key, defaultValue); }
		public static float GetFloat (string key, float defaultValue) { return Get (key, defaultValue); }
		public static string GetString (string key, string defaultValue) { return Get (key, defaultValue); }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static void SetFloat (string key, float value) { values [key] = value; }
		public static void SetString (string key, string value) { values [key] = value; }

		public static void DeleteAll ()
		{
			values.Clear ();
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call)
		{
			listeners.Add (call);
		}

		public void Invoke ()
		{
			foreach (UnityAction call in listeners.ToArray ())
				call ();
		}
	}
}

namespace UnityEngine.UI
{
	/// <summary>
	/// Here Button derives straight from Component, so Engine.Frame never sends it Start or Update;
	/// in Unity it is a MonoBehaviour.
	/// </summary>
	public class Button : Component
	{
		public Events.UnityEvent onClick = new Events.UnityEvent ();
	}
}
