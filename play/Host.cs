/*
 * Runs the game from standard input: Start resets the app's static state and loads a scene, then
 * Do turns each line into input and frames. Tap, swipe and key each set one frame's input and run
 * Engine.Frame, which clears touches and keys at its end. Tilt, leave and return change state
 * without running a frame. Show and inspect only print, using Find, Ahead and Format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: does the host's part of Unity. It builds the scenes (Scenes), begins at scene 0, and
/// plays them at 50 frames a second from one typed command a line. At the end of input it saves
/// the prefs, as Unity does on quit.
/// </summary>
public static class Host
{
	static void Main(string[] args)
	{
		string prefs = "prefs.txt";
		int seed = Environment.TickCount;
		// Flags are read in pairs, so an unknown flag skips its value and a last flag with no
		// value is ignored.
		for(int i = 0; i + 1 < args.Length; i += 2)
		{
			if(args[i] == "--prefs")
				prefs = args[i + 1];
			else if(args[i] == "--seed")
				seed = int.Parse(args[i + 1]);
		}
		Start(prefs, seed, 0);
		string line;
		while((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Do(line);
		}
		PlayerPrefs.Save();
	}

	/// A fresh start of the app at that scene.
	public static void Start(string prefs, int seed, int level)
	{
		PlayerPrefs.path = prefs;
		UnityEngine.Random.seed = seed;
		// These settings are static and outlive a level load, so a fresh start puts them back
		// here.
		Time.timeScale = 1;
		AudioListener.volume = 1;
		Physics.gravity = new Vector3(0, -9.81f, 0);
		Input.acceleration = Vector3.zero;
		Scenes.Register();
		Engine.LoadLevel(level);
	}

	public static void Do(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0)
			return;
		string arg = words.Length > 1 ? words[1] : "";
		switch(words[0])
		{
			case "tap": Tap(arg); break;
			case "swipe": Swipe(arg); break;
			// The key is seen for this one frame only, since Frame clears Input.down at its end.
			case "key": Input.down.Add(arg); Engine.Frame(); break;
			// X is the second word and Y the last, so tilt 0.5 sets both to 0.5; no frame runs, so
			// the next command's frames read it.
			case "tilt": Input.acceleration = new Vector3(Number(arg), Number(words[words.Length - 1]), 0); break;
			case "leave": Engine.Pause(true); break;
			case "return": Engine.Pause(false); break;
			case "wait":
				// Seconds become whole frames: wait 1.5 runs 1.5 / 0.02 = 75 frames, and zero or
				// less runs none; at time scale 0.5 those frames cover 0.75 s of game time.
				for(int i = Mathf.RoundToInt(Number(arg) / Engine.FrameTime); i > 0; i--)
					Engine.Frame();
				break;
			case "show": Show(); break;
			case "inspect": Inspect(arg); break;
			default: Console.WriteLine("commands: tap NAME, swipe left|right|up|down, key NAME, tilt X Y, leave, return, wait SECONDS, show, inspect NAME"); break;
		}
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// An active object of that name, in any case.
	static GameObject Find(string name)
	{
		// The fallback takes the first match in Engine.Objects order, or null when none is active.
		return GameObject.Find(name) ?? new List<GameObject>(Engine.Objects).Find(o => o.activeInHierarchy && string.Equals(o.name, name, StringComparison.OrdinalIgnoreCase));
	}

	/// A touch that begins on the centre of the named image and ends there the next frame.
	static void Tap(string name)
	{
		GameObject target = Find(name);
		if(!target || !target.guiTexture)
		{
			Console.WriteLine("nothing to tap named " + name);
			return;
		}
		Vector3 p = target.transform.position;
		// GUI positions are screen fractions, so buttons built below the screen are refused until
		// they rise to y 0 or above.
		if(p.x < 0 || p.x > 1 || p.y < 0 || p.y > 1)
		{
			Console.WriteLine(name + " is off the screen");
			return;
		}
		Vector2 at = new Vector2(p.x * Screen.width, p.y * Screen.height);
		// Two frames on one point make a zero-length touch, which TouchInput ignores as shorter
		// than MinSwipe.
		Touch(at, TouchPhase.Began);
		Touch(at, TouchPhase.Ended);
	}

	/// A touch drawn across the middle of the screen.
	static void Swipe(string way)
	{
		Vector2 step = way == "left" ? new Vector2(-100, 0) : way == "right" ? new Vector2(100, 0) : way == "up" ? new Vector2(0, 100) : new Vector2(0, -100);
		Vector2 middle = new Vector2(Screen.width / 2, Screen.height / 2);
		// The touch covers 200 pixels in three frames: left runs from middle +100 to middle -100
		// in x, which TouchInput turns into A.
		Touch(middle - step, TouchPhase.Began);
		Touch(middle, TouchPhase.Moved);
		Touch(middle + step, TouchPhase.Ended);
	}

	static void Touch(Vector2 at, TouchPhase phase)
	{
		// Replaces any earlier touch.
		Input.touches = new[] { new Touch { position = at, phase = phase } };
		Engine.Frame();
	}

	static void Show()
	{
		Console.WriteLine("level " + Application.loadedLevel + " " + Engine.Levels[Application.loadedLevel].Key);
		List<string> images = new List<string>();
		foreach(GameObject go in Engine.Objects)
		{
			if(!go.activeInHierarchy)
				continue;
			if(go.guiText && go.guiText.text != "")
				Console.WriteLine(go.name + ": " + go.guiText.text);
			if(go.guiTexture && go.guiTexture.enabled)
				images.Add(go.name);
		}
		Console.WriteLine("images: " + string.Join(" ", images));
		GameObject runner = GameObject.Find("Player");
		if(runner)
			Console.WriteLine("ahead: " + Ahead(runner.collider.bounds));
		Console.WriteLine("time scale " + Format(Time.timeScale) + ", volume " + Format(AudioListener.volume) + ", gravity " + Physics.gravity);
	}

	/// What the runner would run into, and how far ahead: tagged objects and gates in its way.
	static string Ahead(Bounds runner)
	{
		SortedList<float, string> seen = new SortedList<float, string>();
		foreach(GameObject go in Engine.Objects)
		{
			// Tube faces are Untagged and skipped; Gate and GateBack are untagged too but kept by
			// name.
			if(!go.activeInHierarchy || !go.collider || (go.tag == "Untagged" && !go.name.StartsWith("Gate")))
				continue;
			Bounds b = go.collider.bounds;
			// Gap from the runner's front to the object's near face; above -1 keeps something the
			// runner has already entered by under a unit.
			float distance = b.min.z - runner.max.z;
			if(distance > -1 && distance < 60 && b.min.x < runner.max.x && runner.min.x < b.max.x && b.min.y < runner.max.y && runner.min.y < b.max.y)
				seen[distance + seen.Count * 1e-4f] = go.name + " " + Format((float)Math.Round(distance, 1));
		}
		return string.Join(", ", seen.Values);
	}

	static void Inspect(string name)
	{
		GameObject go = Find(name);
		if(!go)
		{
			Console.WriteLine("no active object named " + name);
			return;
		}
		Console.WriteLine(name + " position " + go.transform.position + " rotation " + go.transform.rotation);
		// Only public instance fields print, so CoinManager's private Units does not show.
		foreach(Component c in go.GetComponents<Component>())
		{
			if(c is Transform)
				continue;
			Console.WriteLine("  " + c.GetType().Name);
			foreach(FieldInfo field in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				Console.WriteLine("    " + field.Name + " = " + Format(field.GetValue(c)));
		}
	}

	static string Format(object value)
	{
		UnityEngine.Object o = value as UnityEngine.Object;
		if(o is Material)
			return o.name + " (shader " + Format(((Material)o).shader) + ")";
		if(!ReferenceEquals(o, null))
			return o ? o.name : "null";
		if(value is IList)
		{
			List<string> items = new List<string>();
			foreach(object item in (IList)value)
				items.Add(Format(item));
			return "[" + string.Join(", ", items) + "]";
		}
		return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
	}
}
