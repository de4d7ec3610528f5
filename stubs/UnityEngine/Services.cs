// Stand-in for the Unity engine's input, saved settings (PlayerPrefs), application and screen.
// The input state is set by the host (the example or a test), not read from a device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, RightArrow, LeftArrow, LeftControl,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0, Mouse1, Mouse2
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];
		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		/// <summary>
		/// Any other name gives false here, whereas Unity takes button names from its input
		/// settings and throws for one not set up.
		/// </summary>
		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && (GetKey(KeyCode.Mouse0) || GetKey(KeyCode.LeftControl)); }

		// Host members: the state of the next frame.
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}
		public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }
		public static void SetTouches(params Touch[] touches) { current = touches; }

		internal static void EndFrame() { down.Clear(); up.Clear(); current = new Touch[0]; }
		internal static void Clear() { held.Clear(); EndFrame(); mousePosition = Vector3.zero; }
	}

	/// <summary>Kept in a text file, one "key, type, value" line each; the file's place is a setting.</summary>
	public static class PlayerPrefs
	{
		static string path;
		static Dictionary<string, object> values;

		public static string filePath
		{
			get { return path ?? (path = Environment.GetEnvironmentVariable("BOMB_PREFS") ?? "PlayerPrefs.txt"); }
			set { path = value; values = null; }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(filePath))
					foreach (string[] p in File.ReadAllLines(filePath).Select(l => l.Split(new[] { '\t' }, 3)).Where(p => p.Length == 3))
						values[p[0]] = p[1] == "int" ? int.Parse(p[2]) : (object)p[2];
				return values;
			}
		}

		/// <summary>
		/// Each set writes the whole file at once, unlike Unity, which writes to disk only on Save
		/// or when the application quits.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue) { object v; return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void Save()
		{
			File.WriteAllLines(filePath, Values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "string") + "\t" + p.Value));
		}
	}

	public static class Application
	{
		static string data;
		/// <summary>A setting here: BOMB_DATA, or ./Assets.</summary>
		public static string dataPath
		{
			get { return data ?? (data = Environment.GetEnvironmentVariable("BOMB_DATA") ?? Path.GetFullPath("Assets")); }
			set { data = value; }
		}
		public static string loadedLevelName { get; internal set; }
		/// <summary>Takes effect at the end of the frame; the host's Engine.SceneBuilder then builds the scene.</summary>
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed values here; Unity reports the real window size.
		/// </summary>
		public static int width = 960, height = 640;
		public static bool fullScreen;
	}
}
