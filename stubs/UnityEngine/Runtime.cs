// Stand-in for Unity: time, input, saved preferences, the application, the log and the screen.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
	}

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// Set by the host for one frame; the acceleration stays until set again.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static readonly HashSet<string> down = new HashSet<string>();

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
	}

	public static class Screen
	{
		public const int width = 800;
		public const int height = 480;
	}

	/// Kept in memory, written to a file by Save and read from it at first use. The host sets the path.
	public static class PlayerPrefs
	{
		static string file = "prefs.txt";
		static Dictionary<string, string> stored;

		public static string path
		{
			get { return file; }
			set { file = value; stored = null; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if(stored == null)
				{
					stored = new Dictionary<string, string>();
					if(File.Exists(file))
						foreach(string line in File.ReadAllLines(file))
						{
							int tab = line.IndexOf('\t');
							if(tab > 0)
								stored[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return stored;
			}
		}

		public static int GetInt(string key)
		{
			int value;
			return Values.ContainsKey(key) && int.TryParse(Values[key], out value) ? value : 0;
		}

		public static string GetString(string key) { return Values.ContainsKey(key) ? Values[key] : ""; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, string> pair in Values)
				lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(file, lines);
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		/// The level is loaded at the end of the frame.
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void LoadLevel(string name) { Engine.pendingLevel = Engine.Levels.FindIndex(l => l.Key == name); }

		/// No browser here: the address is printed.
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
